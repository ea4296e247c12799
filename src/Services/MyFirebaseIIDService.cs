/*
 * Handles Firebase instance-ID token refreshes by reporting the new token through LogClient and
 * registering it with an Azure Notification Hub. Both steps run only when the stored user email
 * contains '@', and both send the same username, latitude and longitude tags read from Settings.
 */
using System;
using Android.App;

using Android.Util;

using Firebase.Iid;
using WindowsAzure.Messaging;
using System.Collections.Generic;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        // Replaced by a new hub client on every registration attempt.
        NotificationHub hub;

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "FCM token: " + refreshedToken);

            if (Settings.UserEmail.Contains("@"))
            {
                var tags = new List<string>() { "Username:" + Settings.UserEmail, "Latitude:" + Settings.UserLatitude, "Longitude:" + Settings.UserLongitude };
                WELVONOR.Net.Helpers.LogClient.SendPushId(refreshedToken, "", string.Join(";", tags.ToArray()));
                SendRegistrationToServer(refreshedToken);
            }

        }
        void SendRegistrationToServer(string token)
        {
            string regID = "";
            try
            {
                // Register with Notification Hubs
                hub = new NotificationHub("welvonor",
                                            "Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<shared-access-key>", this);

                var tags = new List<string>() { "Username:" + Settings.UserEmail, "Latitude:" + Settings.UserLatitude, "Longitude:" + Settings.UserLongitude };
                // Exceptions from the hub are logged and swallowed, so a failed registration
                // leaves regID empty and never reaches the refresh callback.
                regID = hub.Register(token, tags.ToArray()).RegistrationId;
            }
            catch (Exception ex)
            {
                Log.Debug(TAG, $"Error registration of ID {ex}");
            }
            finally
            {
                Log.Debug(TAG, $"Successful registration of ID {regID}");
            }
        }
    }
}
