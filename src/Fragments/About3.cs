/*
 * Shows the terms and conditions from a string resource in one TextView. It keeps no state and
 * reads no arguments, so NewInstance attaches only an empty bundle.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Terms &amp; Conditions tab.
    /// </summary>
    public class About3 : Fragment
    {
        public static About3 NewInstance() => new About3 { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.About3, container, false);
            view.FindViewById<TextView>(Resource.Id.txtTerms).SetText(Resource.String.about_terms);
            return view;
        }
    }
}
