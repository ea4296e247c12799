/*
 * Wraps each app value as a static property over Android's default shared preferences. String
 * values go through Get and Set, while the int, long and bool values call the typed preference
 * methods directly. Each key is the property's own name through nameof, so renaming a property
 * orphans the value saved under the old name. Every setter commits on its own with Apply, which
 * updates the in-memory preferences at once and writes to disk in the background.
 */
using Android.App;
using Android.Content;
using Android.Preferences;

namespace WELVONOR.Net.Helpers
{
    /// <summary>
    /// The app's values kept across launches in its default shared preferences. Unset strings read
    /// as "" (callers use .Length without null checks), flags as false and numbers as 0; the position
    /// reads as the one that logout restores.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The preferences are looked up again on every access instead of being held in a field;
        /// Android hands back the same preferences object each time.
        /// </summary>
        static ISharedPreferences AppSettings => PreferenceManager.GetDefaultSharedPreferences(Application.Context);

        static string Get(string key, string defaultValue = "") => AppSettings.GetString(key, defaultValue);

        /// <summary>
        /// A null value is saved as an empty string, so clearing a value reads back the same as
        /// never having set it.
        /// </summary>
        static void Set(string key, string value) => AppSettings.Edit().PutString(key, value ?? string.Empty).Apply();

        /// <summary>"en" shows the English texts; nothing sets it, so English is the default.</summary>
        public static string LocaleLanguage { get => Get(nameof(LocaleLanguage), "en"); set => Set(nameof(LocaleLanguage), value); }

        /// <summary>
        /// Kept as a preference int beside the string LocaleLanguage; an unset value reads as 0.
        /// </summary>
        public static int LocaleLanguageId
        {
            get => AppSettings.GetInt(nameof(LocaleLanguageId), 0);
            set => AppSettings.Edit().PutInt(nameof(LocaleLanguageId), value).Apply();
        }

        public static string UserToken { get => Get(nameof(UserToken)); set => Set(nameof(UserToken), value); }
        public static string UserName { get => Get(nameof(UserName)); set => Set(nameof(UserName), value); }
        public static string UserEmail { get => Get(nameof(UserEmail)); set => Set(nameof(UserEmail), value); }
        public static string UserPhone { get => Get(nameof(UserPhone)); set => Set(nameof(UserPhone), value); }
        public static string UsericNo { get => Get(nameof(UsericNo)); set => Set(nameof(UsericNo), value); }
        public static string UserAvatar { get => Get(nameof(UserAvatar)); set => Set(nameof(UserAvatar), value); }
        /// <summary>
        /// Unset latitude and longitude read as these fixed strings, not as the empty string the
        /// other user fields give.
        /// </summary>
        public static string UserLatitude { get => Get(nameof(UserLatitude), "3.04254"); set => Set(nameof(UserLatitude), value); }
        public static string UserLongitude { get => Get(nameof(UserLongitude), "101.56019"); set => Set(nameof(UserLongitude), value); }
        public static string UserSubLocality { get => Get(nameof(UserSubLocality)); set => Set(nameof(UserSubLocality), value); }
        public static string UserLocality { get => Get(nameof(UserLocality)); set => Set(nameof(UserLocality), value); }
        public static string UserCountry { get => Get(nameof(UserCountry)); set => Set(nameof(UserCountry), value); }

        public static string AppVersion { get => Get(nameof(AppVersion)); set => Set(nameof(AppVersion), value); }
        public static string DeviceId { get => Get(nameof(DeviceId)); set => Set(nameof(DeviceId), value); }
        public static string DeviceModel { get => Get(nameof(DeviceModel)); set => Set(nameof(DeviceModel), value); }
        public static string DevicePlatform { get => Get(nameof(DevicePlatform)); set => Set(nameof(DevicePlatform), value); }
        public static string DevicePlatformVersion { get => Get(nameof(DevicePlatformVersion)); set => Set(nameof(DevicePlatformVersion), value); }

        /// <summary>
        /// Reads false until first set, like IsHome.
        /// </summary>
        public static bool StartupFlag
        {
            get => AppSettings.GetBoolean(nameof(StartupFlag), false);
            set => AppSettings.Edit().PutBoolean(nameof(StartupFlag), value).Apply();
        }

        /// <summary>DateTime.Ticks of the next daily sync.</summary>
        public static long LastSync
        {
            // An unset value reads as 0 ticks.
            get => AppSettings.GetLong(nameof(LastSync), 0);
            set => AppSettings.Edit().PutLong(nameof(LastSync), value).Apply();
        }

        /// <summary>The safety-video list as last downloaded (JSON).</summary>
        public static string SafetyVideoString { get => Get(nameof(SafetyVideoString)); set => Set(nameof(SafetyVideoString), value); }

        /// <summary>
        /// Area and zone are saved separately, and each reads "" until set.
        /// </summary>
        public static string SolatArea { get => Get(nameof(SolatArea)); set => Set(nameof(SolatArea), value); }
        public static string SolatZone { get => Get(nameof(SolatZone)); set => Set(nameof(SolatZone), value); }

        public static bool IsHome
        {
            get => AppSettings.GetBoolean(nameof(IsHome), false);
            set => AppSettings.Edit().PutBoolean(nameof(IsHome), value).Apply();
        }

        public static string ActivityName { get => Get(nameof(ActivityName)); set => Set(nameof(ActivityName), value); }
    }
}
