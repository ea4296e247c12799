/*
 * Acts as a menu of three buttons, and each one replaces this screen with another fragment in the
 * host's frame_layout. The three targets are Pgiriz_radioEManualStandard,
 * Pgiriz_radioEManualExecutive and Pgiriz_radioEManualPremium. Every replace is added to the back
 * stack, so Back returns here. The executive button also shows a dialog about confirming the
 * software version. That dialog is built on the host Activity, so it stays visible over the newly
 * placed fragment.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Java.IO;
using WELVONOR.Fragments;
using Newtonsoft.Json;
using static Android.Graphics.Paint;
using Android.Graphics;
using Android.Widget;
using System.Net.Http;
using Android.Net;

namespace WELVONOR.Fragments
{
    public class Pgiriz_radioEManual : AndroidX.Fragment.App.Fragment
    {
        Button ButtonPremium;
        Button ButtonExecutive;
        Button ButtonStandard;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false; the fragment manager attaches the returned view, and
            // container only supplies layout parameters.
            var view = inflater.Inflate(Resource.Layout.pgiriz_radioemanual, container, false);

            //--Button Premium Iriz--//

            ButtonPremium = view.FindViewById<Button>(Resource.Id.buttonpremium);
            ButtonPremium.Click += ButtonPremium_Click;

            //--Button Executive Iriz--//

            ButtonExecutive = view.FindViewById<Button>(Resource.Id.buttonexecutive);
            ButtonExecutive.Click += ButtonExecutive_Click;

            //--Button Standard Iriz--//

            ButtonStandard = view.FindViewById<Button>(Resource.Id.buttonStandard);
            // The id here is buttonStandard with a capital S, and it must match the layout exactly
            // or FindViewById returns null.
            ButtonStandard.Click += ButtonStandard_Click;

            return view;
        }


        /// <summary>
        /// Replaces this screen with the standard list; AddToBackStack lets Back pop the replace
        /// and show this menu again.
        /// </summary>
        private void ButtonStandard_Click(object sender, EventArgs e)
        {
            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new Pgiriz_radioEManualStandard();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        /// <summary>
        /// The transaction is committed before the dialog is built, but Commit only schedules the
        /// replace. The dialog therefore shows right away, and the new fragment appears beneath it.
        /// </summary>
        private void ButtonExecutive_Click(object sender, EventArgs e)
        {

            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new Pgiriz_radioEManualExecutive();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();


            // With a null root, the layout parameters on the dialog layout's root element are
            // ignored.
            var alertview = LayoutInflater.Inflate(Resource.Layout.layoutpgcustomdialog, null);
            var textview = (TextView)alertview.FindViewById(Resource.Id.txtdialog_thisdoesnot);
            // Unlike the other dialogs, this one shows the stepconfirmiriz string resource.
            textview.SetText(Resource.String.stepconfirmiriz);

            // Using the Activity rather than this fragment keeps the dialog alive after the
            // fragment is replaced.
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.PgDialog);
            alertDialog.SetView(alertview);
            alertDialog.SetTitle("Step to Confirm Software Version for IHU");
            // A tap on OK dismisses the dialog by default; the lambda also disposes the builder
            // wrapper.
            alertDialog.SetNeutralButton("OK", (c, o) => { alertDialog.Dispose(); });
            alertDialog.Create().Show();


        }

        /// <summary>
        /// Same back-stacked replace as ButtonStandard_Click, with the premium list fragment and no
        /// dialog.
        /// </summary>
        private void ButtonPremium_Click(object sender, EventArgs e)
        {
            var transaction = this.FragmentManager.BeginTransaction();
            var newFragment = new Pgiriz_radioEManualPremium();
            transaction.Replace(Resource.Id.frame_layout, newFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}
