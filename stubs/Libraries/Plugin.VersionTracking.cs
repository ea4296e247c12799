// Stands in for Plugin.VersionTracking: the versions this device has run, kept in its data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidStub;
using Plugin.VersionTracking.Abstractions;

namespace Plugin.VersionTracking.Abstractions
{
    public interface IVersionTracking
    {
        void Track();
        bool IsFirstLaunchEver { get; }
        string CurrentVersion { get; }
    }
}

namespace Plugin.VersionTracking
{
    public static class CrossVersionTracking
    {
        public static IVersionTracking Current { get; } = new VersionTrackingImplementation();
    }

    class VersionTrackingImplementation : IVersionTracking
    {
        static string History => Path.Combine(Device.DataDir, "version_tracking");

        public bool IsFirstLaunchEver { get; private set; }
        public string CurrentVersion => Device.VersionName;

        public void Track()
        {
            var seen = File.Exists(History) ? File.ReadAllLines(History).ToList() : new List<string>();
            IsFirstLaunchEver = seen.Count == 0;
            if (!seen.Contains(CurrentVersion)) File.AppendAllLines(History, new[] { CurrentVersion });
        }
    }
}
