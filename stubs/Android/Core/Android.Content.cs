// Stands in for Android.Content (+ .PM, .Res): Context, Intent, BroadcastReceiver, shared preferences, dialog interfaces, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Context ApplicationContext => Application.Current;
        public virtual Res.Resources Resources => Res.Resources.Instance;
        public string GetString(int resId) => Resources.GetString(resId);
        /// <summary>
        /// Gives back this same context, so the configuration passed in is ignored; Android instead
        /// returns a new context whose resources use that configuration.
        /// </summary>
        public virtual Context CreateConfigurationContext(Res.Configuration config) => this;

        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            NotificationService => NotificationManager.Instance,
            AlarmService => AlarmManager.Instance,
            ConnectivityService => new Android.Net.ConnectivityManager(),
            LayoutInflaterService => Android.Views.LayoutInflater.From(this),
            _ => null,
        };

        public virtual void StartActivity(Intent intent) => ActivityStack.Start(intent);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public PM.Permission CheckSelfPermission(string permission) =>
            AndroidStub.Device.Permissions.Contains(permission) ? PM.Permission.Granted : PM.Permission.Denied;
    }

    /// <summary>
    /// Wraps no base context, so every member falls through to Context's own behaviour; in Android
    /// a ContextWrapper passes its calls on to the context it was built with.
    /// </summary>
    public class ContextWrapper : Context
    {
    }

    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000, NewDocument = 0x00080000,
    }

    public class ComponentName : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored and only the type is kept; Android also records the package name
        /// taken from the context.
        /// </summary>
        public ComponentName(Context context, Type type) { Type = type; }
        public Type Type { get; }
        public string ClassName => Type.FullName;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, Type type) { Component = new ComponentName(context, type); }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        internal Bundle extras;
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        Bundle Ensure() => extras ??= new Bundle();
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        /// <summary>
        /// Keeps any type already set, and SetType below keeps any data; in Android, setData clears
        /// the type and setType clears the data.
        /// </summary>
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent PutExtra(string name, string value) { Ensure().PutString(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Ensure().PutStringArray(name, value); return this; }

        /// <summary>
        /// Joins the action or class name, data, type and sorted extras with spaces, unlike
        /// Android, whose text has the form "Intent { act=... }".
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string> { Action ?? Component?.ClassName };
            if (Data != null) parts.Add(Data.ToString());
            if (Type != null) parts.Add(Type);
            if (extras != null)
                foreach (var key in extras.KeySet().OrderBy(k => k))
                    parts.Add(key.Replace("android.intent.extra.", "") + "=" + Describe(extras.Get(key)));
            return string.Join(" ", parts);
        }

        static string Describe(object value) => value switch
        {
            Android.Runtime.JavaObject { Instance: string[] a } => string.Join(",", a),
            _ => value?.ToString(),
        };
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);

        internal static void Deliver(Context context, Intent intent)
        {
            var type = intent.Component?.Type;
            if (type == null || !typeof(BroadcastReceiver).IsAssignableFrom(type)) return;
            ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(context ?? Application.Current, intent);
        }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        /// <summary>
        /// The button index is dropped, unlike Xamarin.Android, where it is kept as Which.
        /// </summary>
        public DialogClickEventArgs(int which) { }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        bool GetBoolean(string key, bool defValue);
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        internal static readonly Dictionary<string, SharedPreferences> Open_ = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Reset() { lock (Open_) Open_.Clear(); }

        internal static SharedPreferences Open(string name)
        {
            lock (Open_)
            {
                if (!Open_.TryGetValue(name, out var p)) Open_[name] = p = new SharedPreferences(name);
                return p;
            }
        }

        SharedPreferences(string name)
        {
            path = Path.Combine(AndroidStub.Device.DataDir, "shared_prefs", name + ".xml");
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                values[key] = e.Name.LocalName switch
                {
                    "int" => int.Parse(v),
                    "long" => long.Parse(v),
                    "boolean" => bool.Parse(v),
                    _ => e.Value,
                };
            }
        }

        void Save()
        {
            var root = new XElement("map", values.OrderBy(kv => kv.Key).Select(kv => kv.Value switch
            {
                string s => new XElement("string", new XAttribute("name", kv.Key), s),
                bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
                _ => new XElement(kv.Value is long ? "long" : "int", new XAttribute("name", kv.Key), new XAttribute("value", kv.Value)),
            }));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(root).Save(path);
        }

        T Get<T>(string key, T defValue)
        {
            lock (values) return values.TryGetValue(key, out var v) ? (v is T t ? t : throw new InvalidCastException($"{v.GetType().Name} cannot be cast to {typeof(T).Name}")) : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (var kv in changes)
                        if (kv.Value == null) prefs.values.Remove(kv.Key); else prefs.values[kv.Key] = kv.Value;
                    changes.Clear();
                    prefs.Save();
                }
                return true;
            }
            /// <summary>
            /// Writes the file at once on the calling thread; Android's apply updates memory at
            /// once but writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Locale = 4, Orientation = 128 }

    public enum ScreenOrientation { Portrait = 1 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1 }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        public Configuration Configuration { get; } = new Configuration();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id) => AndroidStub.AppResources.GetString(id)
            ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        /// <summary>
        /// Only the locale is copied and the metrics are ignored; Android takes over the whole
        /// configuration and the display metrics.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics)
        {
            if (config != Configuration) Configuration.SetLocale(config.Locale);
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Android.OS.LocaleList Locales { get; set; } = new Android.OS.LocaleList(Java.Util.Locale.Default);
        public void SetLocale(Java.Util.Locale locale) { Locale = locale; Locales = new Android.OS.LocaleList(locale); }
    }

    public class NotFoundException : Java.Lang.RuntimeException
    {
        public NotFoundException(string message) : base(message) { }
    }
}
