/*
 * Turns incoming Firebase Cloud Messaging pushes into local Android notifications.
 * OnMessageReceived hands notification-payload messages to the string overload and data-only
 * messages to the dictionary overload. Each sender builds a pending intent for the activity to
 * open, then posts through the NotificationManager. On Android O and later every sender creates
 * the high-importance 'Sales' channel just before posting under the fixed ID 1, while older
 * versions post under ID 0, so a new push replaces the one already shown rather than stacking. The
 * senders differ mainly in target activity, title source and intent extras.
 */
using Android.App;

using Firebase.Messaging;
using Android.Util;
using Android.Content;

using Android.OS;
using System.Collections.Generic;
using System.Linq;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";
        // A notification payload takes priority: when one is present, any data pairs sent with it
        // are ignored and only its body is shown.
        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "From: " + message.From);
            if (message.GetNotification() != null)
            {
                //These is how most messages will be received
                Log.Debug(TAG, "Notification Message Body: " + message.GetNotification().Body);
                SendNotification(message.GetNotification().Body);
            }
            else
            {
                // Data-only messages go to the dictionary overload, which reads the title and body
                // from the data keys.
                if (message.Data != null)
                {
                    SendNotification(message.Data);
                }
                else
                {
                    SendNotification(message.Data?.Values.FirstOrDefault());
                }

            }

        }

        // Opens HomeActivity on tap and forwards every data pair as an intent extra; keys 'title'
        // and 'body' also become the notification title and text, and a missing key leaves that
        // part empty. Example: {title: Sale, body: 50% off, id: 7} shows 'Sale' / '50% off' and
        // passes extras PushID, title, body and id.
        void SendNotification(IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(HomeActivity));
            // ClearTop finishes any activities above an existing HomeActivity in the task before
            // the intent is delivered.
            intent.AddFlags(ActivityFlags.ClearTop);
            // Set before the loop, so a data key named PushID would overwrite this value.
            intent.PutExtra("PushID", "100");
            var title = string.Empty;
            var content = string.Empty;
            foreach (string key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
                if (key == "body")
                    content = data[key];
                if (key == "title")
                    title = data[key];
            }

            // Request code 0 is shared by all three senders, and OneShot lets the pending intent
            // fire only once. UpdateCurrent puts this push's extras into a pending intent that is
            // still waiting from an earlier, untapped push.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            // From Android O a notification must name an existing channel, so this branch creates
            // one before posting.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // The channel ID here must match the one given to the NotificationChannel below,
                // or the notification is not shown.
                Notification.Builder notificationBuilder = new Notification.Builder(this)
                            .SetAutoCancel(true)
                            .SetContentIntent(pendingIntent)
                            .SetContentTitle(title)
                            .SetContentText(content)
                            .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                            .SetChannelId("com.proton.welvonor.sales");
                // Big-text style lets a long body expand past the single collapsed line.
                var style = new Notification.BigTextStyle();
                style.BigText(content);
                style.SetSummaryText("");
                notificationBuilder.SetStyle(style);


                Notification notification = notificationBuilder.Build();

                NotificationManager notificationManager = this.GetSystemService(Context.NotificationService) as NotificationManager;

                var channelName = "Sales";
                var importance = NotificationImportance.High;
                // Re-creating an existing channel ID on every push does not reset its importance
                // or the user's settings for it.
                NotificationChannel notificationChannel = new NotificationChannel("com.proton.welvonor.sales", channelName, importance);
                notificationChannel.EnableVibration(true);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;

                // Must run before Notify; a post to a channel that does not yet exist is dropped.
                notificationManager.CreateNotificationChannel(notificationChannel);


                // Fixed ID 1: each new push replaces the previous notification instead of adding
                // another.
                notificationManager.Notify(1, notification);
            }
            else
            {
                var notificationBuilder = new Notification.Builder(this)
                          .SetContentTitle(title)
                          .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                          .SetContentText(content)
                          .SetAutoCancel(true)
                          .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManager.FromContext(this);
                // Pre-O devices use ID 0 and no big-text style, so long text stays on one line.
                notificationManager.Notify(0, notificationBuilder.Build());
            }
        }
        // Used for notification payloads: a fixed title, the body as text, and a tap that opens
        // MainActivity with no extras.
        void SendNotification(string messageBody)
        {
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // Without UpdateCurrent, an already waiting pending intent for MainActivity is reused
            // as is, which is fine because this intent carries no extras.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Notification.Builder notificationBuilder = new Notification.Builder(this)
                            .SetAutoCancel(true)
                            .SetContentIntent(pendingIntent)
                            .SetContentTitle("SoldaTix Official")
                            .SetContentText(messageBody)
                            .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                            .SetChannelId("com.proton.welvonor.sales");
                var style = new Notification.BigTextStyle();
                style.BigText(messageBody);
                style.SetSummaryText("");
                notificationBuilder.SetStyle(style);


                Notification notification = notificationBuilder.Build();

                NotificationManager notificationManager = this.GetSystemService(Context.NotificationService) as NotificationManager;

                var channelName = "Sales";
                var importance = NotificationImportance.High;
                NotificationChannel notificationChannel = new NotificationChannel("com.proton.welvonor.sales", channelName, importance);
                notificationChannel.EnableVibration(true);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;

                notificationManager.CreateNotificationChannel(notificationChannel);


                // Same ID 1 as the dictionary overload, so data pushes and notification pushes
                // replace one another.
                notificationManager.Notify(1, notification);
            }
            else
            {
                var notificationBuilder = new Notification.Builder(this)
                      .SetContentTitle("SoldaTix Official")
                      .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                      .SetContentText(messageBody)
                      .SetAutoCancel(true)
                      .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManager.FromContext(this);
                notificationManager.Notify(0, notificationBuilder.Build());
            }
        }

        // Same notification as the string overload, but a tap opens ForgotActivity; no image is
        // attached to the builder.
        void SendNotificationwithImage(string messageBody)
        {
            var intent = new Intent(this, typeof(ForgotActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Notification.Builder notificationBuilder = new Notification.Builder(this)
                            .SetAutoCancel(true)
                            .SetContentIntent(pendingIntent)
                            .SetContentTitle("SoldaTix Official")
                            .SetContentText(messageBody)
                            .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                            .SetChannelId("com.proton.welvonor.sales");
                var style = new Notification.BigTextStyle();
                style.BigText(messageBody);
                style.SetSummaryText("");
                notificationBuilder.SetStyle(style);


                Notification notification = notificationBuilder.Build();

                NotificationManager notificationManager = this.GetSystemService(Context.NotificationService) as NotificationManager;

                var channelName = "Sales";
                var importance = NotificationImportance.High;
                NotificationChannel notificationChannel = new NotificationChannel("com.proton.welvonor.sales", channelName, importance);
                notificationChannel.EnableVibration(true);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;

                notificationManager.CreateNotificationChannel(notificationChannel);


                notificationManager.Notify(1, notification);
            }
            else
            {
                var notificationBuilder = new Notification.Builder(this)
                      .SetContentTitle("SoldaTix Official")
                      .SetSmallIcon(Resource.Drawable.ic_stat_ic_notification)
                      .SetContentText(messageBody)
                      .SetAutoCancel(true)
                      .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManager.FromContext(this);
                notificationManager.Notify(0, notificationBuilder.Build());
            }
        }
    }
}
