/*
 * Supplies a fragment that only inflates the fragment6 layout into its container; NewInstance
 * returns one with an empty argument bundle.
 */
using Android.OS;
using Android.Views;

namespace WELVONOR.Fragments
{
    internal class Fragment6 : AndroidX.Fragment.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment6, container, false);
        }

        public static Fragment6 NewInstance()
        {
            return new Fragment6 { Arguments = new Bundle() };
        }
    }
}
