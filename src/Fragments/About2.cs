/*
 * Shows the privacy notice from a string resource in a single TextView. The fragment reads nothing
 * from its arguments, so NewInstance attaches only an empty bundle.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Privacy Notice tab.
    /// </summary>
    public class About2 : Fragment
    {
        public static About2 NewInstance() => new About2 { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.About2, container, false);
            view.FindViewById<TextView>(Resource.Id.txtPrivacy).SetText(Resource.String.about_privacy_notice);
            return view;
        }
    }
}
