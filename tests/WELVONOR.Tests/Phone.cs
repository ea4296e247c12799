using System;
using System.IO;
using AndroidStub;

namespace WELVONOR.Tests
{
    // The phone a test holds: the web-service replacement with the tests' data file (started once), a
    // freshly booted device and the app launched from its MainLauncher activity, driven by device commands.
    public sealed class Phone
    {
        public static readonly Backend.Server Backend = global::Backend.Server.Start(Path.Combine(AppContext.BaseDirectory, "testdata.json"));
        static readonly string DataDir = Path.Combine(Path.GetTempPath(), "welvonor-tests-" + Environment.ProcessId);
        readonly DeviceConsole console = new DeviceConsole();

        public Phone()
        {
            Backend.Paid = false;
            Device.Boot(typeof(WELVONOR.Droid.SplashActivity).Assembly, DataDir, TextWriter.Null);
            Device.Launch();
            UiThread.WaitIdle();
        }

        // The app started again (a new process), its data folder kept unless asked; returns what the launch printed.
        public string Relaunch(bool keepData = true)
        {
            var kept = DataDir + "-kept";
            if (Directory.Exists(kept)) Directory.Delete(kept, true);
            if (keepData) Directory.Move(DataDir, kept);
            var output = new StringWriter();
            Device.Boot(typeof(WELVONOR.Droid.SplashActivity).Assembly, DataDir, output);
            if (keepData) { Directory.Delete(DataDir, true); Directory.Move(kept, DataDir); }
            Device.Launch();
            UiThread.WaitIdle();
            return output.ToString();
        }

        public string Do(params string[] commands)
        {
            var output = "";
            foreach (var command in commands) output += console.Execute(command);
            return output;
        }
    }
}
