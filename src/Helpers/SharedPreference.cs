using Android.App;
using Android.Content;
using Android.Preferences;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// The login record in the app's default shared preferences. The token shares its key with
    /// Settings.UserToken, so logging out (which clears that) also ends the stored login.
    /// </summary>
    public static class SharedPreference
    {
        const string TokenKey = "UserToken", UserNameKey = "LoginUserName", IsLoginKey = "IsLogin";

        public static void SaveLogin(Context context, string accessToken, string userName, string isLogin)
        {
            PreferenceManager.GetDefaultSharedPreferences(context).Edit()
                .PutString(TokenKey, accessToken)
                .PutString(UserNameKey, userName)
                .PutString(IsLoginKey, isLogin)
                .Commit();
        }

        /// <summary>The stored login, or null when nobody is signed in.</summary>
        public static LoginDetails GetLogin()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
            if (prefs.GetString(IsLoginKey, "") != "true" || prefs.GetString(TokenKey, "") == "")
                return null;
            return new LoginDetails { UserName = prefs.GetString(UserNameKey, "") };
        }
    }
}
