/*
 * Shows a screen with two buttons, and each button does two things in one click. First it shows a
 * tips dialog. Then it swaps this screen for another fragment inside the host's frame_layout.
 * OnCreateView inflates the layout and wires both buttons. The two click handlers run the same
 * dialog and transaction steps and differ only in which fragment they create: VGPersonaIrizMC or
 * VGPersonaIrizMCPremium. Each swap is put on the back stack, so Back returns to this screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

namespace WELVONOR.Fragments
{
    public class PgIriz_indicatorwarning : AndroidX.Fragment.App.Fragment
    {
        Button ButtonPremium;
        Button ButtonExecutive;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to
            // container itself; container only lends its layout parameters.
            var view = inflater.Inflate(Resource.Layout.pgiriz_indicatorwarning, container, false);

            //--Button Premium Iriz--//

            ButtonPremium = view.FindViewById<Button>(Resource.Id.buttonpremium);
            // If the layout has no view with this id, FindViewById returns null and this
            // subscription throws. Every OnCreateView call yields fresh views, so handlers are
            // never attached twice to one button.
            ButtonPremium.Click += ButtonPremium_Click;

            //--Button Executive Iriz--//

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;

            return view;
        }

        private void ButtonExecutive_Click(object sender, EventArgs e)
        {
            // With a null root, the layout parameters on the dialog layout's root element are
            // dropped, and the dialog window decides the size.
            var alertview = LayoutInflater.Inflate(Resource.Layout.layoutpgcustomdialog, null);
            var textview = (TextView)alertview.FindViewById(Resource.Id.txtdialog_thisdoesnot);
            textview.SetText(Resource.String.tipsdialog);

            // The builder is tied to the host Activity, so the dialog lives in the Activity's
            // window and stays up after the transaction below replaces this fragment.
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.PgDialog);
            alertDialog.SetView(alertview);
            alertDialog.SetTitle("Tips");
            // Tapping an AlertDialog button already dismisses the dialog; the lambda also disposes
            // the builder's managed wrapper.
            alertDialog.SetNeutralButton("OK", (c, o) => { alertDialog.Dispose(); });
            alertDialog.Create().Show();

            // Commit only schedules the replace, so the new fragment appears after this handler
            // returns, underneath the dialog that is already showing.
            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new VGPersonaIrizMC();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        /// <summary>
        /// Same steps as ButtonExecutive_Click; only the fragment put into frame_layout differs.
        /// </summary>
        private void ButtonPremium_Click(object sender, EventArgs e)
        {
            var alertview = LayoutInflater.Inflate(Resource.Layout.layoutpgcustomdialog, null);
            var textview = (TextView)alertview.FindViewById(Resource.Id.txtdialog_thisdoesnot);
            textview.SetText(Resource.String.tipsdialog);

            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.PgDialog);
            alertDialog.SetView(alertview);
            alertDialog.SetTitle("Tips");
            alertDialog.SetNeutralButton("OK", (c, o) => { alertDialog.Dispose(); });
            alertDialog.Create().Show();

            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new VGPersonaIrizMCPremium();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();


        }
    }
}
