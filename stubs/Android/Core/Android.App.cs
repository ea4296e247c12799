// Stands in for Android.App: Activity and its stack, Application, Service, attributes, alarms, pending intents, notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidStub;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
    }

    public class Application : ContextWrapper
    {
        internal static Application Current = new Application();
        public static Context Context => Current;
    }

    public abstract class Service : ContextWrapper
    {
    }

    public class Activity : ContextWrapper
    {
        internal bool created, started, resumed, destroyed;
        View content;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => destroyed;
        public override Context ApplicationContext => Application.Current;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public IWindowManager WindowManager => PhoneWindowManager.Instance;
        internal View ContentView => content;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        public virtual void SetContentView(int layoutResId) => SetContentView(LayoutInflater.Inflate(layoutResId, null));
        public virtual void SetContentView(View view) => content = view;
        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (UiThread.IsCurrent) action(); else UiThread.Post(action);
        }


        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            UiThread.Post(() => ActivityStack.Remove(this));
        }

        public void Recreate() => UiThread.Post(() => ActivityStack.Recreate(this));

        /// <summary>
        /// No prompt appears in this stub: the results are just the current CheckSelfPermission
        /// values, posted back to OnRequestPermissionsResult. Android asks the user first.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => CheckSelfPermission(p)).ToArray();
            UiThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        /// <summary>
        /// Always false in this stub; Android returns true after the user has denied the permission
        /// without asking not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        internal void PerformCreate()
        {
            // Saved state is always null here, even when Recreate builds the activity; Android
            // passes in the state saved from the old instance.
            OnCreate(null);
            created = true;
            Created();
        }
        internal void PerformStart()
        {
            if (started) return;
            started = true;
            OnStart();
            Started();
        }
        internal void PerformResume()
        {
            if (!started) PerformStart();
            if (resumed) return;
            resumed = true;
            OnResume();
            Resumed();
        }
        internal void PerformPause()
        {
            if (!resumed) return;
            resumed = false;
            Paused();
        }
        internal void PerformStop()
        {
            PerformPause();
            if (!started) return;
            started = false;
            Stopped();
        }
        internal void PerformDestroy()
        {
            PerformStop();
            if (destroyed) return;
            destroyed = true;
            IsFinishing = true;
            Destroying();
            Dialog.DismissAll(this);
        }
        internal virtual void Created() { }
        internal virtual void Started() { }
        internal virtual void Paused() { }
        internal virtual void Stopped() { }
        internal virtual void Resumed() { }
        internal virtual void Destroying() { }
    }

    static class ActivityStack
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static Activity Top => Stack.LastOrDefault();

        internal static void Reset()
        {
            foreach (var a in Stack.ToArray()) a.destroyed = true;
            Stack.Clear();
        }

        internal static void Start(Intent intent)
        {
            var type = intent.Component?.Type;
            // This stub only prints an intent that has no explicit component. Android resolves it
            // through intent filters and throws ActivityNotFoundException when nothing matches.
            if (type == null)
            {
                Device.Print("[intent] " + intent);
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("Unable to find explicit activity class {" + type.FullName + "}");
            UiThread.Post(() => Launch(intent));
        }

        static void Launch(Intent intent)
        {
            var type = intent.Component.Type;
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            var mode = attr?.LaunchMode ?? LaunchMode.Multiple;
            var flags = intent.Flags;
            bool singleTop = mode == LaunchMode.SingleTop;
            var previous = Top;
            var toFinish = new List<Activity>();

            if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
                toFinish.AddRange(Stack);
            else
            {
                var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                bool clearTop = flags.HasFlag(ActivityFlags.ClearTop);
                if (existing != null && clearTop)
                {
                    toFinish.AddRange(Stack.Skip(Stack.IndexOf(existing) + 1));
                    if (singleTop || mode != LaunchMode.Multiple)
                    {
                        foreach (var a in Enumerable.Reverse(toFinish)) Destroy(a);
                        existing.PerformResume();
                        return;
                    }
                    toFinish.Add(existing);
                }
                else if (singleTop && previous != null && previous.GetType() == type && !previous.IsFinishing)
                    return;
            }

            previous?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Stack.Add(activity);
            activity.PerformCreate();
            if (!activity.IsFinishing) activity.PerformResume();
            foreach (var a in Enumerable.Reverse(toFinish)) Destroy(a);
            if (previous != null && !previous.destroyed && !activity.IsFinishing)
            {
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(previous);
                else previous.PerformStop();
            }
        }

        static void Destroy(Activity a)
        {
            Stack.Remove(a);
            a.PerformDestroy();
        }

        internal static void Remove(Activity activity)
        {
            if (!Stack.Contains(activity)) return;
            bool wasTop = Top == activity;
            activity.PerformPause();
            Stack.Remove(activity);
            if (wasTop) Top?.PerformResume();
            activity.PerformDestroy();
            if (Stack.Count == 0) Device.Print("[home] the app has no activity left");
        }

        internal static void Recreate(Activity old)
        {
            int index = Stack.IndexOf(old);
            if (index < 0) return;
            bool wasResumed = old.resumed;
            old.PerformDestroy();
            var fresh = (Activity)Activator.CreateInstance(old.GetType());
            fresh.Intent = old.Intent;
            Stack[index] = fresh;
            fresh.PerformCreate();
            if (wasResumed) fresh.PerformResume(); else fresh.PerformStart();
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast }
        readonly Kind kind;
        readonly Context context;
        readonly int requestCode;
        Intent intent;
        bool oneShot;

        PendingIntent(Kind kind, Context context, int requestCode, Intent intent)
        {
            this.kind = kind; this.context = context; this.requestCode = requestCode; this.intent = intent;
        }

        static readonly List<PendingIntent> issued = new List<PendingIntent>();

        static PendingIntent Get(Kind kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (issued)
            {
                // This stub matches only on kind, request code, component and action. Android also
                // compares data, type and categories, so on a device, intents that differ only
                // there give separate pending intents.
                var same = issued.FirstOrDefault(p => p.kind == kind && p.requestCode == requestCode && p.intent.Component?.Type == intent.Component?.Type && p.intent.Action == intent.Action);
                if (same != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) same.intent.extras = intent.extras;
                    return same;
                }
                var created = new PendingIntent(kind, context, requestCode, intent) { oneShot = flags.HasFlag(PendingIntentFlags.OneShot) };
                issued.Add(created);
                return created;
            }
        }

        internal static void Reset() { lock (issued) issued.Clear(); }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, context, requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, context, requestCode, intent, flags);

        public void Send()
        {
            if (oneShot) lock (issued) issued.Remove(this);
            switch (kind)
            {
                case Kind.Activity:
                    var launch = new Intent { Component = intent.Component, Action = intent.Action, Data = intent.Data, extras = intent.extras, Flags = intent.Flags | ActivityFlags.NewTask };
                    ActivityStack.Start(launch);
                    break;
                case Kind.Broadcast:
                    BroadcastReceiver.Deliver(Application.Current, intent);
                    break;
            }
        }
    }

    public enum AlarmType { RtcWakeup = 0 }

    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalDay = 86400000;
        internal static readonly AlarmManager Instance = new AlarmManager();
        internal readonly List<PendingIntent> Alarms = new List<PendingIntent>();

        /// <summary>
        /// This stub ignores type, trigger time and interval: alarms go off only when Fire is
        /// called, and then all of them at once. Android fires the alarm at the given time and
        /// repeats it at the interval.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            lock (Alarms)
            {
                Alarms.Remove(operation);
                Alarms.Add(operation);
            }
        }

        internal int Fire()
        {
            PendingIntent[] due;
            lock (Alarms) due = Alarms.ToArray();
            foreach (var a in due) a.Send();
            return due.Length;
        }
    }

    public enum NotificationImportance { High = 4 }
    public enum NotificationVisibility { Public = 1 }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text, ChannelId;
        internal PendingIntent ContentIntent;
        internal bool AutoCancel;

        public class Style : Java.Lang.Object
        {
            internal string bigText, summary;
        }

        public class BigTextStyle : Style
        {
            public BigTextStyle BigText(string text) { bigText = text; return this; }
            public BigTextStyle SetSummaryText(string text) { summary = text; return this; }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            Style style;
            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            /// <summary>
            /// This stub ignores the icon; Android requires a valid small icon and rejects a
            /// notification posted without one.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
            public Builder SetChannelId(string channelId) { n.ChannelId = channelId; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Notification Build()
            {
                // This stub copies the big text into an empty content text, which Android's
                // builder does not do.
                if (string.IsNullOrEmpty(n.Text) && style != null) n.Text = style.bigText;
                return n;
            }
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// This stub drops the name and importance; Android keeps both on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }
        public string Id { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public void EnableVibration(bool vibration) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        internal readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        internal readonly Dictionary<int, Notification> Shown = new Dictionary<int, Notification>();

        public static NotificationManager FromContext(Context context) => Instance;
        public void CreateNotificationChannel(NotificationChannel channel) { lock (Channels) Channels[channel.Id] = channel; }

        int lastId;

        public void Notify(int id, Notification notification)
        {
            // This stub only records and prints the notification; Android shows it to the user.
            lock (Shown) { Shown[id] = notification; lastId = id; }
            Device.Print($"[notification] {notification.Title}: {notification.Text}");
        }

        // The user taps the newest notification: its content intent is sent; auto-cancel removes it.
        internal bool Tap()
        {
            Notification n;
            lock (Shown)
            {
                if (!Shown.TryGetValue(lastId, out n)) return false;
                if (n.AutoCancel) Shown.Remove(lastId);
            }
            n.ContentIntent?.Send();
            return true;
        }

    }
}
