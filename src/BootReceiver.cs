using System;
using Android.App;
using Android.Content;
using Android.Runtime;

namespace WELVONOR
{
    /// <summary>
    /// Gives the first trigger time of the daily news alarm and sets that alarm again after the
    /// device boots.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        /// <summary>
        /// Epoch milliseconds of the next 06:00 local time.
        /// </summary>
        public static long FirstReminder()
        {
            var next = DateTime.Today.AddHours(6);
            if (next <= DateTime.Now)
                next = next.AddDays(1);
            return new DateTimeOffset(next).ToUnixTimeMilliseconds();
        }

        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != Intent.ActionBootCompleted)
                return;

            PendingIntent recurringReminder = PendingIntent.GetBroadcast(context, 0, new Intent(context, typeof(NewsReceiver)), PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            AlarmManager alarms = context.GetSystemService(Context.AlarmService).JavaCast<AlarmManager>();
            alarms.SetRepeating(AlarmType.RtcWakeup, FirstReminder(), AlarmManager.IntervalDay, recurringReminder);
        }
    }
}
