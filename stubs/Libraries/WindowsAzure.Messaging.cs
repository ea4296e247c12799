// Stands in for WindowsAzure.Messaging: the push hub registration, kept in the device's data folder.
using System;
using System.IO;
using Android.Content;
using AndroidStub;

namespace WindowsAzure.Messaging
{
    public class Registration : Java.Lang.Object
    {
        internal Registration(string id) { RegistrationId = id; }
        public string RegistrationId { get; }
    }

    public class NotificationHub : Java.Lang.Object
    {
        readonly string path;

        public NotificationHub(string notificationHubPath, string connectionString, Context context)
        {
            if (string.IsNullOrEmpty(notificationHubPath)) throw new ArgumentException("notificationHubPath");
            if (string.IsNullOrEmpty(connectionString)) throw new ArgumentException("connectionString");
            path = notificationHubPath;
        }

        // Synchronous network call: fails offline. The hub keeps one registration per device and path,
        // updated with the handle and tags of each call.
        public Registration Register(string pnsHandle, params string[] tags)
        {
            if (string.IsNullOrEmpty(pnsHandle)) throw new ArgumentException("pnsHandle");
            if (!Device.Online) throw new System.Net.Http.HttpRequestException("Unable to resolve host: no network");
            var file = Path.Combine(Device.DataDir, "notificationhub_" + path);
            var id = File.Exists(file) ? File.ReadAllText(file) : Guid.NewGuid().ToString("N");
            File.WriteAllText(file, id);
            return new Registration(id);
        }
    }
}
