/*
 * Shows the parking spots stored in a local SQLite file as a list, newest first, and opens other
 * screens from it. OnCreateView opens the database and creates the CarLocation table when no
 * "LocateCar" table info is found. It then loads every row into itemLocate and hands that same
 * list object to LocateListAdapter, which also removes entries from it. A row tap reads itemLocate
 * by position and opens the details screen with the row's values in a Bundle. The floating button
 * opens the add screen, and both transitions replace MainFrame and go on the back stack.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using Plugin.Geolocator;
using Refractored.Fab;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Lists saved parking spots newest first and opens the add or details screen; rows come from
    /// the "welvonor.db" SQLite file under the personal folder.
    /// </summary>
    public class LocateFragment : AndroidX.Fragment.App.Fragment
    {
        private ListView listLocate;
        private ProgressBar progress;
        private List<CarLocation> itemLocate;
        private LocateListAdapter adapters;

        string dbPath = System.IO.Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal), "welvonor.db");

        public LocateFragment()
        {

        }

        public static LocateFragment NewInstance()
        {       
            LocateFragment fragment = new LocateFragment();
            fragment.Arguments = new Bundle();

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Keeps this fragment object across configuration changes such as rotation, so its
            // fields outlive the view.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.locate_fragment, container, false);

            listLocate = rootView.FindViewById<ListView>(Resource.Id.listLocate);
            FloatingActionButton fabButton = rootView.FindViewById<FloatingActionButton>(Resource.Id.fabImage);
            // Ties the button to the list's scrolling, so the library can hide and show it as the
            // list moves.
            fabButton.AttachToListView(listLocate);

            SQLiteConnection conn = new SQLiteConnection(dbPath);

            var table = conn.GetTableInfo("LocateCar");

            if (!table.Any())
            {
                conn.CreateTable<CarLocation>();
                conn.Commit();
            }
            
            // Sorting descending by CreatedAt puts the newest spot at position 0. The adapter and
            // the click handler both index this one list, so their positions agree.
            itemLocate = conn.Table<CarLocation>().OrderByDescending(x => x.CreatedAt).ToList();


            adapters = new LocateListAdapter(Activity, itemLocate, this);

            listLocate.Adapter = adapters;
            listLocate.ItemClick += listLocate_ItemClick;

            

            fabButton.Click += delegate (object sender, EventArgs args)
                {
                   var frag1 = new LocateCar();
                   frag1.Arguments = new Bundle();

                   FragmentTransaction tx = Activity.SupportFragmentManager.BeginTransaction();
                   tx.Replace(Resource.Id.MainFrame, frag1);
                   // Putting the transaction on the back stack lets Back return to this list.
                   tx.AddToBackStack(null);
                   tx.Commit();
               };

            return rootView;
        }

        private void listLocate_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes itemLocate directly. It matches the row shown because the adapter
            // renders this same list object, including after its deletions.
            var item = itemLocate.ElementAt(e.Position);

            var frag1 = new LocateCarDetails();
            var bundle = new Bundle();
            bundle.PutString("imageURL", item.ImageFile);
            // Coordinates travel as strings formatted with the current culture, under the same
            // four keys the adapter's image tap uses.
            bundle.PutString("longitude", item.Longitude.ToString());
            bundle.PutString("latitude", item.Latitude.ToString());
            bundle.PutString("locationName", item.LocationName);
            frag1.Arguments = bundle;

            FragmentTransaction tx = Activity.SupportFragmentManager.BeginTransaction();
            tx.Replace(Resource.Id.MainFrame, frag1);
            tx.AddToBackStack(null);
            tx.Commit();
        }
    }
}
