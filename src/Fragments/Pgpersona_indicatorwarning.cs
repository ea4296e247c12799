/*
 * Trim picker reached from the Persona model screen's indicator button, reusing the iris_indicator
 * layout. Each of the two buttons shows the same tips dialog, then replaces frame_layout with its
 * target: VGPersonaIrizMC for Executive or VGPersonaIrizMCPremium for Premium. The change is added
 * to the back stack so Back returns to this picker. The two handlers differ only in the target
 * fragment.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace WELVONOR.Fragments
{
    public class Pgpersona_indicatorwarning : Fragment
    {
        Button ButtonPremium, ButtonExecutive;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            // The layout is shared with the Iriz indicator screen and must contain btnPremium and
            // btnExecutive. Otherwise FindViewById returns null and the Click subscription throws.
            View view = inflater.Inflate(Resource.Layout.iris_indicator, container, false);

            ButtonPremium = view.FindViewById<Button>(Resource.Id.btnPremium);
            ButtonPremium.Click += ButtonPremium_Click;

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.btnExecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;
            return view;

        }

        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            // Inflated with no parent, since the dialog hosts this view; tips is a string
            // resource, resolved for the device's current configuration.
            var someView = LayoutInflater.Inflate(Resource.Layout.popUpTips, null);

            TextView editTextView = someView.FindViewById<TextView>(Resource.Id.textPopups);
            editTextView.SetText(Resource.String.tips);


            // The dialog belongs to the activity, so it stays visible over the new screen that the
            // transaction below swaps in.
            var alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme);
            alertDialog.SetView(someView);
            alertDialog.SetTitle("Tips");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new VGPersonaIrizMC();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        private void ButtonPremium_Click(object sender, EventArgs e)
        {
            var someView = LayoutInflater.Inflate(Resource.Layout.popUpTips, null);

            TextView editTextView = someView.FindViewById<TextView>(Resource.Id.textPopups);
            editTextView.SetText(Resource.String.tips);


            // The dialog is built exactly as in the Executive handler; only the fragment created
            // afterwards differs.
            var alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme);
            alertDialog.SetView(someView);
            alertDialog.SetTitle("Tips");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new VGPersonaIrizMCPremium();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }
    }
}
