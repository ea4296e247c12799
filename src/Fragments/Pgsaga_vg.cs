/*
 * Shows a submenu page with two image buttons, each of which replaces the fragment in frame_layout
 * and adds a back-stack entry. The download button also opens an instruction dialog over the newly
 * shown page, built from the alert layout with text taken from the downApp string resource.
 */
using System;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using FFImageLoading.Views;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Services;

namespace WELVONOR.Fragments
{
    public class Pgsaga_vg : Fragment
    {
        ImageButton indicator, download;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Pg_saga_vg, container, false);

            indicator = view.FindViewById<ImageButton>(Resource.Id.imgsaga_vg1);
            indicator.Click += indicator_Click;

            download = view.FindViewById<ImageButton>(Resource.Id.imgsaga_vg4);
            download.Click += download_Click;

            return view;
        }

        /// <summary>
        /// The transaction is committed before the dialog is built. Commit only schedules the swap,
        /// and the dialog is tied to the Activity, not this fragment, so it stays up while
        /// Pgsaga_radioEManual replaces the page.
        /// </summary>
        void download_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            Pgsaga_radioEManual frag = new Pgsaga_radioEManual();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();

            // Inflated with no parent because the dialog supplies the container through SetView.
            Android.Views.View view = LayoutInflater.Inflate(Resource.Layout.alert, null);
            TextView desc = (TextView)view.FindViewById(Resource.Id.text_Desclarificationdecoder2);
            desc.SetText(Resource.String.downApp);

            AlertDialog.Builder alertDiag = new AlertDialog.Builder(Activity, Resource.Style.MyDialogTheme);
            alertDiag.SetView(view);
            alertDiag.SetTitle("Step to Confirm Software Version for IHU");
            // Dialog buttons dismiss the dialog after their handler runs, so this handler only
            // releases the builder.
            alertDiag.SetNeutralButton("OK", (c, ev) =>
            {
                alertDiag.Dispose();
            });
            alertDiag.Create().Show();
        }

        /// <summary>
        /// Back returns here because the swap is recorded on the back stack.
        /// </summary>
        void indicator_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            PgSaga_indicatorwarning frag = new PgSaga_indicatorwarning();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }
}
