/*
 * Shows the favourite parts saved on the device: every row of the Favourite table in welvonor.db
 * is read and handed to the list adapter as Partlist items. Part_list adds and removes these rows
 * when a part is tapped.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using SQLite;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The favourite parts kept in welvonor.db (added from the parts catalogue).
    /// </summary>
    public class Favourite_list : Fragment
    {
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public static Favourite_list NewInstance() => new Favourite_list { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Favourite_list, container, false);

            var db = new SQLiteConnection(dbPath);
            // The table is created first because it does not exist until a part has been tapped.
            // Without it, the read would fail instead of showing an empty list.
            db.CreateTable<Favourite>();
            // The Cast works because Favourite derives from Partlist.
            var favourites = db.Table<Favourite>().ToList().Cast<Partlist>().ToList();
            view.FindViewById<ListView>(Resource.Id.listFavourite).Adapter = new ListViewAdapter(Activity, favourites);

            return view;
        }
    }
}
