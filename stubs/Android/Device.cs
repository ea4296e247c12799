// The device: stands in for the phone running the app (boot, UI thread, app resources, command console).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Activity = Android.App.Activity;
using Android.Views;

namespace AndroidStub
{
    public static class Device
    {
        public static Assembly App;
        public static string DataDir;
        public static TextWriter Out = TextWriter.Null;
        public static bool Online = true;
        public static double Latitude, Longitude;
        public static string PlaceName;
        static readonly object printLock = new object();
        static StringBuilder capture;
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal static string Package = "app";
        public static string VersionName { get; internal set; } = "1.0";
        internal static HashSet<string> Permissions = new HashSet<string>();

        public static void Print(string line)
        {
            lock (printLock)
            {
                Out.WriteLine(line);
                Out.Flush();
                capture?.AppendLine(line);
            }
        }

        internal static void Capture(StringBuilder sb) { lock (printLock) capture = sb; }

        public static void Boot(Assembly app, string dataDir, TextWriter output)
        {
            UiThread.Start();
            App = app;
            Out = output ?? TextWriter.Null;
            Online = true;
            if (!(System.Net.Http.HttpClient.DefaultProxy is NetworkProxy)) System.Net.Http.HttpClient.DefaultProxy = new NetworkProxy { Inner = System.Net.Http.HttpClient.DefaultProxy };
            ActivityStack.Reset();
            Dialog.Showing.Clear();
            PendingIntent.Reset();
            lock (AlarmManager.Instance.Alarms) AlarmManager.Instance.Alarms.Clear();
            NotificationManager.Instance.Shown.Clear();
            NotificationManager.Instance.Channels.Clear();
            Android.Content.SharedPreferences.Reset();
            AppResources.Reset();
            Application.Current = new Application();

            DataDir = Path.GetFullPath(dataDir);
            if (Directory.Exists(DataDir))
            {
                foreach (var f in Directory.GetFiles(DataDir)) File.Delete(f);
                foreach (var d in Directory.GetDirectories(DataDir)) Directory.Delete(d, true);
            }
            Directory.CreateDirectory(Path.Combine(DataDir, "Documents"));
            Environment.SetEnvironmentVariable("HOME", DataDir);

            using var manifest = app.GetManifestResourceStream("AndroidManifest.xml");
            if (manifest != null)
            {
                var root = XDocument.Load(manifest).Root;
                Package = (string)root.Attribute("package") ?? Package;
                VersionName = (string)root.Attribute(android + "versionName") ?? VersionName;
                Permissions = root.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")).ToHashSet();
            }
        }

        // Offline, the app's HTTP requests go to a closed port and fail as they do with no network.
        class NetworkProxy : System.Net.IWebProxy
        {
            internal System.Net.IWebProxy Inner;
            public System.Net.ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => Online ? Inner.GetProxy(destination) : new Uri("http://127.0.0.1:9");
            public bool IsBypassed(Uri host) => Online && Inner.IsBypassed(host);
        }

        public static void Launch()
        {
            // The launcher is the first type in the assembly whose [Activity] attribute sets
            // MainLauncher, found by reflection. Android instead starts the activity whose
            // manifest entry has the MAIN action and LAUNCHER category.
            var launcher = App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + App.GetName().Name);
            UiThread.Post(() =>
            {
                var intent = new Android.Content.Intent(Application.Current, launcher);
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);
                Application.Current.StartActivity(intent);
                Task.Run(() => Firebase.Iid.FirebaseInstanceId.Instance.Token);
            });
        }
    }

    public static class UiThread
    {
        class Loop : SynchronizationContext
        {
            internal readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
            internal Thread Thread;
            internal int Busy, Operations, Running;
            public override void Post(SendOrPostCallback d, object state) => Enqueue(this, () => d(state));
            public override void Send(SendOrPostCallback d, object state) => UiThread.Send(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref Operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref Operations);
            public override SynchronizationContext CreateCopy() => this;
        }

        // HttpClient's own telemetry: RequestStop comes once the response body is read, not at its headers.
        class HttpRequests : EventListener
        {
            protected override void OnEventSourceCreated(EventSource source)
            {
                if (source.Name == "System.Net.Http") EnableEvents(source, EventLevel.Informational);
            }
            protected override void OnEventWritten(EventWrittenEventArgs e)
            {
                if (e.EventName == "RequestStart") Interlocked.Increment(ref requests);
                else if (e.EventName == "RequestStop") Interlocked.Decrement(ref requests);
            }
        }

        // Work the app started (Task.Run, QueueUserWorkItem, awaits, timers) carries the UI thread's execution context:
        // each pool thread counts itself while it runs such work, so WaitIdle sees background work until it ends.
        static readonly AsyncLocal<Loop> owner = new AsyncLocal<Loop>(OwnerChanged);
        [ThreadStatic] static Loop counted;

        static void OwnerChanged(AsyncLocalValueChangedArgs<Loop> e)
        {
            if (!e.ThreadContextChanged || !Thread.CurrentThread.IsThreadPoolThread) return;
            if (counted != null) Interlocked.Decrement(ref counted.Running);
            counted = e.CurrentValue;
            if (counted != null) Interlocked.Increment(ref counted.Running);
        }

        static Loop loop;
        static int requests;
        static HttpRequests observing;

        internal static void Start()
        {
            observing ??= new HttpRequests();
            loop?.Queue.CompleteAdding();
            var fresh = new Loop();
            fresh.Thread = new Thread(() => Run(fresh)) { IsBackground = true, Name = "main" };
            loop = fresh;
            fresh.Thread.Start();
        }

        static void Run(Loop l)
        {
            SynchronizationContext.SetSynchronizationContext(l);
            owner.Value = l;
            foreach (var action in l.Queue.GetConsumingEnumerable())
            {
                // An exception from a posted action is printed by Crash, and the loop moves on to
                // the next action, unlike Android, where an uncaught exception on the main thread
                // ends the app's process.
                try { if (l == loop) action(); }
                catch (Exception e) { Crash(e); }
                finally { Interlocked.Decrement(ref l.Busy); }
            }
        }

        static void Enqueue(Loop l, Action a)
        {
            Interlocked.Increment(ref l.Busy);
            try { l.Queue.Add(a); }
            catch (InvalidOperationException) { Interlocked.Decrement(ref l.Busy); }
        }

        internal static void Crash(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            Device.Print($"[crash] {e.GetType().Name}: {e.Message}");
            var frame = new StackTrace(e, true).GetFrames().FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Assembly == Device.App);
            if (frame == null) return;
            var type = frame.GetMethod().DeclaringType;
            string method = frame.GetMethod().Name;
            while (type.Name.StartsWith("<") && type.DeclaringType != null)
            {
                if (method == "MoveNext") method = type.Name;
                type = type.DeclaringType;
            }
            if (method.StartsWith("<")) method = method.TrimStart('<').Split('>')[0];
            string where = frame.GetFileName() == null ? "" : $" ({Path.GetFileName(frame.GetFileName())}:{frame.GetFileLineNumber()})";
            Device.Print($"  at {type.FullName}.{method}{where}");
        }

        public static bool IsCurrent => loop != null && Thread.CurrentThread == loop.Thread;

        public static void Post(Action a) => Enqueue(loop, a);

        public static void Send(Action a)
        {
            if (IsCurrent) { a(); return; }
            using var done = new ManualResetEventSlim();
            Post(() => { try { a(); } finally { done.Set(); } });
            done.Wait();
        }

        public static void WaitIdle() => WaitIdle(TimeSpan.FromSeconds(30));

        internal static bool WaitIdle(TimeSpan limit)
        {
            var clock = Stopwatch.StartNew();
            int quiet = 0;
            while (quiet < 5)
            {
                if (clock.Elapsed > limit) return false;
                Thread.Sleep(20);
                var l = loop;
                bool idle = Volatile.Read(ref l.Busy) <= 0 && Volatile.Read(ref l.Operations) <= 0 && Volatile.Read(ref requests) <= 0
                    && Volatile.Read(ref l.Running) <= 0 && ThreadPool.PendingWorkItemCount == 0;
                quiet = idle ? quiet + 1 : 0;
            }
            return true;
        }
    }

    public static class AppResources
    {
        static Dictionary<string, Type> kinds;
        static Dictionary<int, (string type, string name)> names;
        static Dictionary<string, string> strings;

        internal static void Reset() => kinds = null;

        static void Load()
        {
            if (kinds != null) return;
            var k = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            names = new Dictionary<int, (string, string)>();
            var resource = Device.App?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested);
            foreach (var nested in resource?.GetNestedTypes() ?? Type.EmptyTypes)
            {
                k[nested.Name] = nested;
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (f.FieldType == typeof(int)) names.TryAdd((int)f.GetValue(null), (nested.Name.ToLowerInvariant(), f.Name));
            }
            strings = new Dictionary<string, string>();
            foreach (var res in Device.App?.GetManifestResourceNames() ?? new string[0])
                if (res.StartsWith("res/values") && res.EndsWith(".xml"))
                    foreach (var e in LoadXml(res).Elements("string"))
                        strings[(string)e.Attribute("name")] = Unescape(e.Value);
            kinds = k;
        }

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        static XElement LoadXml(string resourceName)
        {
            using var stream = Device.App.GetManifestResourceStream(resourceName);
            return stream == null ? null : XDocument.Load(stream).Root;
        }

        public static int Id(string type, string name)
        {
            Load();
            if (!kinds.TryGetValue(type, out var t)) return 0;
            var fields = t.GetFields(BindingFlags.Public | BindingFlags.Static);
            // An unknown type or name gives 0, as Resources.GetIdentifier does on Android. Unlike
            // Android, a name that matches only when case is ignored is also accepted.
            var f = fields.FirstOrDefault(x => x.Name == name)
                ?? fields.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return f == null ? 0 : (int)f.GetValue(null);
        }

        public static string Name(int value)
        {
            Load();
            return names.TryGetValue(value, out var n) ? n.name : null;
        }

        public static XElement Xml(int resId)
        {
            Load();
            return names.TryGetValue(resId, out var n) ? Xml(n.type, n.name) : null;
        }

        public static XElement Xml(string type, string name) =>
            Device.App == null ? null : LoadXml($"res/{type.ToLowerInvariant()}/{name.ToLowerInvariant()}.xml");

        public static string GetString(int resId)
        {
            Load();
            // A string id that is missing or not of type string gives null here, where Android's
            // Resources.GetString throws Resources.NotFoundException.
            return names.TryGetValue(resId, out var n) && n.type == "string" && strings.TryGetValue(n.name, out var s) ? s : null;
        }

        public static string Resolve(string reference)
        {
            if (reference == null || !reference.StartsWith("@string/")) return reference;
            Load();
            return strings.TryGetValue(reference.Substring(8), out var s) ? s : reference;
        }
    }

    public class DeviceConsole
    {
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit") Execute(line);
        }

        public string Execute(string line)
        {
            var sb = new StringBuilder();
            Device.Capture(sb);
            try
            {
                var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0)
                {
                    if (words[0] == "push") Push(line);
                    else UiThread.Post(() => Command(words, line.Trim()));
                    if (!UiThread.WaitIdle(TimeSpan.FromSeconds(30))) Device.Print("[anr] the app is not responding");
                    else if (words[0] == "screen") UiThread.Send(Screen);
                }
            }
            finally { Device.Capture(null); }
            return sb.ToString();
        }

        static Dialog TopDialog => Dialog.Showing.LastOrDefault();
        static Activity Top => ActivityStack.Top;

        static View Root()
        {
            var dialog = TopDialog;
            if (dialog != null) return dialog.View;
            return Top?.ContentView;
        }

        static int Int(string s) => int.TryParse(s, out var n) ? n : -1;
        static string Rest(string line, int skip) => string.Join(" ", line.Split(' ', skip + 1, StringSplitOptions.RemoveEmptyEntries).Skip(skip));

        static void Command(string[] w, string line)
        {
            string cmd = w[0], a1 = w.Length > 1 ? w[1] : null;
            var root = Root();
            bool found = true;
            try
            {
                switch (cmd)
                {
                    case "screen": return;
                    case "tap" when w.Length == 2: found = root != null && ViewCommands.Tap(root, a1); break;
                    case "tap" when w.Length >= 3 && Int(w[2]) >= 0: found = root != null && ViewCommands.TapRow(root, a1, Int(w[2]), w.Length > 3 ? w[3] : null); break;
                    case "type" when w.Length >= 2: found = root != null && ViewCommands.Type(root, a1, Rest(line, 2)); break;
                    case "check" when w.Length == 2: found = root != null && ViewCommands.Check(root, a1); break;
                    case "pick" when w.Length == 3: found = root != null && ViewCommands.Pick(root, a1, Int(w[2])); break;
                    case "page" when w.Length == 3: found = root != null && ViewCommands.Page(root, a1, Int(w[2])); break;
                    case "marker" when w.Length == 2: found = root != null && ViewCommands.Marker(root, Int(a1)); break;
                    case "menu" when w.Length == 2: Menu(root, a1); return;
                    case "back": Back(); return;
                    case "dialog" when w.Length >= 2:
                        if (TopDialog == null || !TopDialog.Press(Rest(line, 1))) Device.Print("no dialog button " + Rest(line, 1));
                        return;
                    case "date" when w.Length == 4:
                        Reply(TopDialog is DatePickerDialog dp ? dp.Answer(Int(w[1]), Int(w[2]), Int(w[3])) : "no date picker shown");
                        return;
                    case "time" when w.Length == 3:
                        Reply(TopDialog is TimePickerDialog tp ? tp.Answer(Int(w[1]), Int(w[2])) : "no time picker shown");
                        return;
                    case "notification":
                        if (!NotificationManager.Instance.Tap()) Device.Print("no notification");
                        return;
                    case "alarm":
                        if (AlarmManager.Instance.Fire() == 0) Device.Print("no alarm set");
                        return;
                    case "location" when w.Length >= 3 &&
                        double.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat) &&
                        double.TryParse(w[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lon):
                        Device.Latitude = lat; Device.Longitude = lon; Device.PlaceName = w.Length > 3 ? Rest(line, 3) : null; return;
                    case "online": Device.Online = true; return;
                    case "offline": Device.Online = false; return;
                    case "quit": return;
                    default: Device.Print("unknown command: " + line); return;
                }
            }
            catch (Exception e) { UiThread.Crash(e); return; }
            if (!found) Device.Print("no view " + (cmd == "tap" && w.Length >= 3 ? (w.Length > 3 ? w[3] : a1) : a1));
        }

        static void Reply(string text)
        {
            if (text != null) Device.Print(text);
        }

        static void Menu(View root, string id)
        {
            var top = Top;
            if (top == null) { Device.Print("no activity"); return; }
            if (id == "home")
            {
                if (top is AndroidX.AppCompat.App.AppCompatActivity app && app.SupportActionBar?.HomeAsUp == true)
                    top.OnOptionsItemSelected(new ViewMenuItem(0, Android.Resource.Id.Home, "home"));
                else Device.Print("no menu item home");
                return;
            }
            if (root != null && ViewCommands.Menu(root, id)) return;
            Device.Print("no menu item " + id);
        }

        static void Back()
        {
            var dialog = TopDialog;
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Cancel();
                return;
            }
            Top?.OnBackPressed();
        }

        static void Push(string line)
        {
            var data = new Dictionary<string, string>();
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line, @"(\S+?)=(?:""([^""]*)""|(\S*))"))
                data[m.Groups[1].Value] = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
            var type = Device.App.GetTypes().FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null) { Device.Print("no messaging service"); return; }
            var message = new Firebase.Messaging.RemoteMessage("push", data);
            // The service is built with Activator and OnMessageReceived is called directly on a
            // pool thread, with no OnCreate before it, unlike Android, which creates the service
            // through its lifecycle before delivering a message.
            var service = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type);
            Task.Run(() =>
            {
                try { service.OnMessageReceived(message); }
                catch (Exception e) { UiThread.Crash(e); }
            }).Wait();
        }

        static void Screen()
        {
            var w = new StringWriter();
            var top = Top;
            if (top == null) w.WriteLine("no activity");
            else
            {
                w.WriteLine("activity " + top.GetType().Name);
                if (top is AndroidX.Fragment.App.FragmentActivity fa) Fragments(fa.SupportFragmentManager, w, "  ");
                foreach (var d in Dialog.Showing.ToList())
                {
                    w.WriteLine(d.Describe());
                    if (d.View != null) ViewCommands.Dump(d.View, w);
                }
                if (top.ContentView != null) ViewCommands.Dump(top.ContentView, w);
            }
            foreach (var l in w.ToString().TrimEnd('\n', '\r').Split('\n')) Device.Print(l.TrimEnd('\r'));
        }

        static void Fragments(AndroidX.Fragment.App.FragmentManager fm, TextWriter w, string indent)
        {
            foreach (var f in fm.Shown)
            {
                w.WriteLine($"{indent}fragment {f.GetType().Name}{(f.Id != 0 ? " in " + AppResources.Name(f.Id) : "")}");
                if (f.Children != null) Fragments(f.Children, w, indent + "  ");
            }
        }
    }
}
