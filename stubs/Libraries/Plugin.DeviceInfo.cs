// Stands in for Plugin.DeviceInfo: the device's id (kept in its data folder), model, OS version and the app's versionName.
using System;
using System.IO;
using AndroidStub;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Android }

    public interface IDeviceInfo
    {
        string Id { get; }
        string Model { get; }
        Platform Platform { get; }
        string Version { get; }
        string AppVersion { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    class DeviceInfoImplementation : IDeviceInfo
    {
        // The id is made once per device (data folder) and kept there, like Android's ANDROID_ID.
        public string Id
        {
            get
            {
                var file = Path.Combine(Device.DataDir, "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file);
            }
        }

        public string Model => Android.OS.Build.Model;
        public Platform Platform => Platform.Android;
        public string Version => Android.OS.Build.VERSION.Release;
        public string AppVersion => Device.VersionName;
    }
}
