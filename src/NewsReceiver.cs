/*
 * Runs when the alarm's broadcast arrives and does all its work synchronously. It reads the
 * highest promotion and news ids from the local database and waits for the news sync given those
 * ids. It then picks the oldest unread, undeleted news row, posts it as a notification and marks
 * it read. One alarm therefore shows at most one news item, and each later notification replaces
 * the last because its id is always 1.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using SQLite;
using WELVONOR.Net.Models;
using WELVONOR.Net.Services;

namespace WELVONOR
{
    /// <summary>
    /// Target of the daily alarm: syncs the news, then posts the oldest unread news item as a
    /// notification and marks it read, as MainActivity.CheckNews does.
    /// </summary>
    [BroadcastReceiver]
    public class NewsReceiver : BroadcastReceiver
    {
        private static string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override void OnReceive(Context context, Intent intent)
        {
            int lastPromo;
            int lastNew;
            using (var conn = new SQLiteConnection(dbPath, true))
            {
                // DefaultIfEmpty(0) makes an empty table give 0 instead of Max throwing; ToList
                // loads the whole table before the ids are taken.
                lastPromo = conn.Table<Promotion>().ToList().Select(x => x.ItemId).DefaultIfEmpty(0).Max();
                lastNew = conn.Table<New>().ToList().Select(x => x.ItemId).DefaultIfEmpty(0).Max();
            }

            // Wait blocks OnReceive until the sync has finished, so the query below sees whatever
            // it stored. Task.Run keeps the awaited work off the receiver's thread.
            Task.Run(async () => { await SoldaTixDataManager.DefaultManager.NewsSyncAsync(lastPromo, lastNew); }).Wait();

            using (var conn = new SQLiteConnection(dbPath, true))
            {
                var newNotif = conn.Table<New>().Where(x => x.Deleted == false && x.IsRead == 0).OrderBy(s => s.CreatedAt).FirstOrDefault();
                if (newNotif == null)
                    return;

                var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
                var notification = new Notification.Builder(context).SetAutoCancel(true)
                                                                    .SetContentTitle(newNotif.Title)
                                                                    .SetContentText(newNotif.Description)
                                                                    .SetSmallIcon(Resource.Drawable.ic_notif);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    notificationManager.CreateNotificationChannel(new NotificationChannel("com.proton.welvonor.sales", "Sales", NotificationImportance.High));
                    notification.SetChannelId("com.proton.welvonor.sales");
                }
                var bigTextStyle = new Notification.BigTextStyle();
                bigTextStyle.SetSummaryText(newNotif.Title);
                bigTextStyle.BigText(newNotif.Description);
                notification.SetStyle(bigTextStyle);
                notificationManager.Notify(1, notification.Build());

                // Marking the row read is what lets the next alarm move on to the next oldest
                // item.
                conn.Execute("UPDATE New set IsRead = 1 where Id=?", newNotif.Id);
            }
        }
    }
}
