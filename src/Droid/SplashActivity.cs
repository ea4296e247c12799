/*
 * Launcher activity shown with the splash theme: on creation it immediately starts MainActivity in
 * a new, cleared task. NoHistory drops the splash from the back stack once it is left, so Back
 * from MainActivity does not return here.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Droid
{
    [Activity(Theme = "@style/Theme.Splash", Icon = "@drawable/Icon", MainLauncher = true, NoHistory = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "@string/app_name")]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Intent mainActivity = new Intent(this, typeof(MainActivity));
            mainActivity.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            StartActivity(mainActivity);
        }
    }
}
