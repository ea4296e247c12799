/*
 * Shows the news rows in welvonor.db that are not deleted, newest CreatedAt first, each as a title
 * line and a description line. After reading, it marks every row read by setting IsRead to 2. It
 * then zeroes the badge in the drawer header, so the count matches the table.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Com.Nex3z.Notificationbadge;
using Google.Android.Material.Navigation;
using SQLite;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// News inbox: the news rows, newest first. Opening it marks them all read (IsRead 2), so the
    /// drawer badge drops to zero.
    /// </summary>
    public class NewsFragment : Fragment
    {
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public static NewsFragment NewInstance() => new NewsFragment { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.NewsFragment, container, false);
            var listNews = view.FindViewById<ListView>(Resource.Id.listNews);

            List<New> news;
            // The true argument is sqlite-net's storeDateTimeAsTicks. It must match how CreatedAt
            // was written for the ordering to come out right.
            using (var conn = new SQLiteConnection(dbPath, true))
            {
                news = conn.Table<New>().Where(x => x.Deleted == false).OrderByDescending(x => x.CreatedAt).ToList();
                // Only rows with IsRead below 2 are touched, and deleted rows are included. Rows
                // already at 2 stay unchanged.
                conn.Execute("UPDATE New set IsRead = 2 where IsRead < 2");
            }
            listNews.Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, news.Select(x => x.Title + "\n" + x.Description).ToList());

            var navigationView = Activity.FindViewById<NavigationView>(Resource.Id.navigationView);
            // Some host activities have no navigationView, so the badge reset is skipped there.
            if (navigationView != null)
                navigationView.GetHeaderView(0).FindViewById<NotificationBadge>(Resource.Id.badge).SetNumber(0);

            return view;
        }
    }
}
