/*
 * Shows the help landing screen; tapping the htb1 text view swaps a HelpForm fragment into
 * frame_layout. The swap goes on the back stack, so pressing Back from the form returns here.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System;

namespace WELVONOR.Fragments
{
    public class Help : Fragment 
    {
        TextView helpstart;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your fragment here
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.helpmain, container, false);

            helpstart = view.FindViewById<TextView>(Resource.Id.htb1);
            helpstart.Click += helpStart_Click;
            return view;
        }

        private void helpStart_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            HelpForm fragmentOne = new HelpForm();
            transaction.Replace(Resource.Id.frame_layout, fragmentOne);
            // A null-named back-stack entry lets Back undo this replacement; HelpForm later clears
            // the whole stack after a submit.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

    }
}
