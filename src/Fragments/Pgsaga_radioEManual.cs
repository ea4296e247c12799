/*
 * Trim menu for the Saga radio e-manual. The three trim buttons leave the app flow, each firing an
 * ACTION_VIEW intent for a PDF so that whichever app handles the link shows it. The underlined
 * old-manual link stays in the app and replaces frame_layout with Pgallmodels_radioEManual on the
 * back stack.
 */
using System;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.Net;

namespace WELVONOR.Fragments
{
    public class Pgsaga_radioEManual : Fragment
    {
        Button ButtonPremium1, ButtonPremium2, ButtonStandard;
        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.pgsaga_radioemanual, container, false);

            ButtonPremium1 = view.FindViewById<Button>(Resource.Id.btnPremium1);
            ButtonPremium1.Click += ButtonPremium1_Click;

            ButtonPremium2 = view.FindViewById<Button>(Resource.Id.btnPremium2);
            ButtonPremium2.Click += ButtonPremium2_Click;

            ButtonStandard = view.FindViewById<Button>(Resource.Id.btnStandard);
            ButtonStandard.Click += ButtonStandard_Click;

            // The old-manual text is underlined so it reads as a link; it is looked up locally and
            // not kept in a field.
            TextView oldmanual = view.FindViewById<TextView>(Resource.Id.oldmanual);
            oldmanual.Click += oldmanual_Click;
            oldmanual.PaintFlags = Android.Graphics.PaintFlags.UnderlineText;


            return view;

        }

        private void oldmanual_Click(object sender, EventArgs e)
        {
            var transaction = FragmentManager.BeginTransaction();
            var anotherFragment = new Pgallmodels_radioEManual();
            transaction.Replace(Resource.Id.frame_layout, anotherFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        private void ButtonStandard_Click(object sender, EventArgs e)
        {
            // Nothing is pushed on the fragment back stack here; Back from the PDF viewer returns
            // to the app with this menu still showing.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/saga/SAGA_STANDARD.pdf"));
            StartActivity(intent);



        }

        /// <summary>
        /// Premium1 and Premium2 open separate premium PDFs; only the URL differs between the two
        /// handlers.
        /// </summary>
        private void ButtonPremium1_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/saga/SAGA_PREMIUM_2020.pdf"));
            StartActivity(intent);


        }

        private void ButtonPremium2_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/saga/SAGA_PREMIUM_2019.pdf"));
            StartActivity(intent);

        }
    }
}
