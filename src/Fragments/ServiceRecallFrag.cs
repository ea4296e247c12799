/*
 * Lists one car's recall campaigns. It shows the registration number, fetches the recalls for the
 * chassis number through MyCarRecycleAdapter, and turns each recall into a two-line text row of a
 * plain ListView.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The recall campaigns of one car ("regno", "chassis"), from the same lookup the car card
    /// makes.
    /// </summary>
    public class ServiceRecallFrag : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ServiceRecallFrag, container, false);
            view.FindViewById<TextView>(Resource.Id.txtRecallRegNo).Text = Arguments.GetString("regno");

            var recalls = MyCarRecycleAdapter.GetServiceRecall(Arguments.GetString("chassis"));
            // A row reads "code - description", then a line break, then the status; " (valid to
            // dd-MM-yyyy)" is added only when ValidTo has a value.
            var rows = recalls.Select(x => x.ClaimCode + " - " + x.ClaimDescription + "\n" + x.Status + (x.ValidTo.HasValue ? " (valid to " + x.ValidTo.Value.ToString("dd-MM-yyyy") + ")" : "")).ToList();
            view.FindViewById<ListView>(Resource.Id.listRecall).Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, rows);

            return view;
        }
    }
}
