/*
 * Trim menu for the Persona radio e-manual, reached from the Persona model screen's download
 * button. Premium, Executive and Standard each replace frame_layout with their own trim manual
 * screen and add it to the back stack. An underlined text link leads to Pgallmodels_radioEManual,
 * the same all-models screen the Saga menu uses. Only Executive also pops a dialog, showing the
 * tips2 text under a title about confirming the IHU software version.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace WELVONOR.Fragments
{
    public class Pgpersona_radioEManual : Fragment
    {
        Button ButtonPremium, ButtonExecutive, ButtonStandard;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.pgpersona_radioemanual, container, false);

            ButtonPremium = view.FindViewById<Button>(Resource.Id.btnPremium);
            ButtonPremium.Click += ButtonPremium_Click;

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.btnExecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;

            ButtonStandard = view.FindViewById<Button>(Resource.Id.btnStandard);
            ButtonStandard.Click += ButtonStandard_Click;

            // oldmanual is a plain TextView made to act as a link: it gets a click handler and an
            // underline, but it is not kept in a field.
            TextView oldmanual = view.FindViewById<TextView>(Resource.Id.oldmanual);
            oldmanual.Click += oldmanual_Click;
            oldmanual.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;



            return view;

        }

        /// <summary>
        /// Same pattern for every button here: replace frame_layout and add to the back stack so Back
        /// comes back to this menu.
        /// </summary>
        private void oldmanual_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgallmodels_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        /// <summary>
        /// Standard, Executive and Premium each build a new trim screen, so returning to one starts
        /// it fresh.
        /// </summary>
        private void ButtonStandard_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_radioEManualStandard();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            // Commit only schedules the swap, and the dialog is tied to the activity rather than
            // this fragment. The dialog therefore stays over the Executive manual screen once that
            // screen replaces this menu.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_radioEManualExecutive();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();


            // tips2 is a separate string resource from the tips text used on the indicator
            // screens.
            var someView = LayoutInflater.Inflate(Resource.Layout.popUpTips, null);

            TextView editTextView = someView.FindViewById<TextView>(Resource.Id.textPopups);
            editTextView.SetText(Resource.String.tips2);


            var alertDialog = new AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme);
            alertDialog.SetView(someView);
            alertDialog.SetTitle("Step to Confirm Software Version for IHU");
            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();

        }

        private void ButtonPremium_Click(object sender, EventArgs e)
        {
            // Premium navigates without any dialog, unlike Executive.
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgpersona_radioEManualPremium();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }
    }
}
