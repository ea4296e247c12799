// The start: plays the Android host's part. Starts the web-service replacement with its data file, boots
// the device with a fresh data folder, launches the app's MainLauncher activity and hands standard input
// to the device console (one command a line; see README).
using System;
using System.IO;
using AndroidStub;

class Program
{
    static void Main(string[] args)
    {
        var data = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data.json");
        var backend = Backend.Server.Start(data);
        var dataDir = Path.Combine(Path.GetTempPath(), "welvonor-device-" + Environment.ProcessId);
        Device.Boot(typeof(WELVONOR.Droid.SplashActivity).Assembly, dataDir, Console.Out);
        Device.Launch();
        UiThread.WaitIdle();
        new DeviceConsole().Run(Console.In);
        backend.Stop();
    }
}
