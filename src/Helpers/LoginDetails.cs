namespace WELVONOR.Helpers
{
    /// <summary>
    /// The signed-in user as stored by SharedPreference.SaveLogin.
    /// </summary>
    public class LoginDetails
    {
        public string UserName { get; set; }
    }
}
