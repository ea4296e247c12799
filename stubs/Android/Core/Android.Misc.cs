// Stands in for the small Android namespaces: Android.Util, Android.Net, Android.Locations, Android.Provider, Android.Preferences, Android.Database.Sqlite, Android.Manifest.
using System;
using Android.Content;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Writes nothing and returns 0, while Android sends the message to the system log and
        /// returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg) => 0;
        public static int Debug(string tag, string format, params object[] args) => 0;
    }

    public class DisplayMetrics : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnectedOrConnecting => AndroidStub.Device.Online;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => AndroidStub.Device.Online ? new NetworkInfo() : null;
    }
}

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        LocationManager() { }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(AndroidStub.Device.Package + "_preferences", FileCreationMode.Private);
    }
}

namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
        SQLiteDatabase() { }
    }
}
