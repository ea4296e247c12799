/*
 * Searches the outlets stored in welvonor.db for a keyword passed in Arguments and lists the
 * matches. Tapping a row serializes that outlet into a MapsDetailFragment and swaps it into
 * frame_layout. The outlets field is the bridge between the two steps: it keeps the rows in the
 * same order the adapter shows them.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using SQLite;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Outlets whose name, city or state holds "SearchKeyword"; a tap opens the outlet's details
    /// as a map pin tap does.
    /// </summary>
    public class MapsSearchFragment : Fragment
    {
        /// <summary>
        /// Holds the query result in adapter order, so a tap position maps directly to the tapped
        /// outlet.
        /// </summary>
        List<Outlet> outlets;
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MapsSearchFragment, container, false);
            // The caller must put "SearchKeyword" into Arguments. Both the keyword and the columns
            // are upper-cased, so the match ignores case: "pen" becomes "PEN" and matches a City
            // of "Penang".
            var keyword = Arguments.GetString("SearchKeyword").ToUpper();

            var db = new SQLiteConnection(dbPath);
            // An outlet is kept when any one of the three fields contains the keyword. An empty
            // keyword matches every outlet.
            outlets = (from q in db.Table<Outlet>()
                       where q.OutletName.ToUpper().Contains(keyword)
                       || q.City.ToUpper().Contains(keyword)
                       || q.State.ToUpper().Contains(keyword)
                       select q).ToList();

            var listOutlet = view.FindViewById<ListView>(Resource.Id.listOutlet);
            listOutlet.Adapter = new OutletListAdapter(Activity, outlets);
            listOutlet.ItemClick += ListOutlet_ItemClick;
            return view;
        }

        private void ListOutlet_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            MapsDetailFragment mapDetail = new MapsDetailFragment();
            Bundle args = new Bundle();
            // The outlet travels as JSON because a Bundle carries strings, and the detail screen
            // rebuilds the outlet from it.
            args.PutString("Outlet", JsonConvert.SerializeObject(outlets[e.Position]));
            mapDetail.Arguments = args;

            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, mapDetail);
            // The back stack entry lets Back return to these search results.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
