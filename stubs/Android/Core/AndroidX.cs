// Stands in for AndroidX.AppCompat.App (AppCompatActivity, ActionBar, ActionBarDrawerToggle), AndroidX.Core (ActivityCompat, ContextCompat) and Firebase (instance id, messaging).
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidStub;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) =>
            SupportActionBar = toolbar == null ? null : new ActionBar(toolbar);
    }

    public class ActionBar : Java.Lang.Object
    {
        /// <summary>
        /// The toolbar is ignored, and SetHomeButtonEnabled and SetHomeAsUpIndicator below do
        /// nothing, while AppCompat applies these settings to the toolbar.
        /// </summary>
        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { }
        internal bool HomeAsUp { get; private set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetHomeAsUpIndicator(int resId) { }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        /// <summary>
        /// Keeps none of its arguments, so it never syncs the drawer indicator as the AndroidX
        /// toggle does.
        /// </summary>
        public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes) { }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        const string Key = "fcm_token";
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        static ISharedPreferences Prefs => Application.Context.GetSharedPreferences("com.google.android.gms.appid", FileCreationMode.Private);

        public string Token
        {
            get
            {
                lock (this)
                {
                    var token = Prefs.GetString(Key, null);
                    if (token != null) return token;
                    token = Guid.NewGuid().ToString("N").Substring(0, 11) + ":APA91b" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
                    Prefs.Edit().PutString(Key, token).Commit();
                    Refreshed();
                    return token;
                }
            }
        }

        /// <summary>
        /// Both arguments are ignored and the shared Token is returned, whereas Firebase issues a
        /// token for the given sender and scope.
        /// </summary>
        public string GetToken(string authorizedEntity, string scope) => Token;
        public void DeleteInstanceId() { lock (this) Prefs.Edit().Remove(Key).Commit(); }

        static void Refreshed()
        {
            var type = Device.App?.GetTypes().FirstOrDefault(t => typeof(FirebaseInstanceIdService).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null) return;
            Task.Run(() =>
            {
                try { ((FirebaseInstanceIdService)Activator.CreateInstance(type)).OnTokenRefresh(); }
                catch (Exception e) { UiThread.Crash(e); }
            });
        }
    }

    public abstract class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;
        internal RemoteMessage(string from, System.Collections.Generic.IDictionary<string, string> data)
        {
            From = from;
            // title and body alone make a notification message; with any other key it is a data message.
            if (data.Count == 2 && data.TryGetValue("title", out var title) && data.TryGetValue("body", out var body))
            {
                notification = new Notification(title, body);
                data.Remove("title");
                data.Remove("body");
            }
            Data = data;
        }
        public string From { get; }
        public System.Collections.Generic.IDictionary<string, string> Data { get; }
        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            /// <summary>
            /// The title is dropped, unlike Firebase, whose Notification also exposes Title.
            /// </summary>
            internal Notification(string title, string body) { Body = body; }
            public string Body { get; }
        }
    }

    public abstract class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }
}
