/*
 * Renders one model's detail page. On creation it installs the activity toolbar as the action bar,
 * fills a slider with five timestamp-tagged image URLs, and connects four buttons. Two buttons,
 * for the web page and brochure, start ACTION_VIEW intents. The other two, for the virtual gallery
 * and test drive, replace the fragment in the activity's frame_layout and add the change to the
 * back stack. The host activity has to be a HomeActivity for the casts to succeed.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using System;
using Android.Widget;
using TechnoLifeStyle.ImageSlider;
using AndroidX.AppCompat.Widget;
using Android.Content;

namespace WELVONOR.Fragments
{
    class PgIriz : Fragment
    {
        ImageButton irizsite, irizbroch;
        ImageButton irizvg;
        ImageButton irizTD;
        ImageButton irizonlinebooking;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Only defers to the base lifecycle.
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.pgIriz, container, false);
            // The toolbar is looked up in the activity, since this fragment's layout does not hold
            // it.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // The same timestamp is appended to all five URLs, so any two creations at least a
            // second apart ask for different URLs.
            string[] imgArr = {"https://storage.example/gallery/iriz/1.jpg?v="+DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/iriz/2.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/iriz/3.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/iriz/4.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/iriz/5.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss")};

            // This page's slider id is flipper_layout2. It must match the one in pgIriz or
            // FindViewById returns null.
            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout2);

            // The slider changes images every 6 seconds.
            flipperLayout.ScrollTimeInSec = 6;
            // Tied to the five entries in imgArr. A value above the array length throws inside the
            // loop.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                FlipperView flipperView = new FlipperView(Context);
                // FitXy stretches each picture to the slider's bounds without keeping its aspect
                // ratio.
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            irizsite = view.FindViewById<ImageButton>(Resource.Id.irizsite);
            irizsite.Click += irizSite_Click;

            irizbroch = view.FindViewById<ImageButton>(Resource.Id.irizbroch);
            irizbroch.Click += irizBroch_Click;

            irizvg = view.FindViewById<ImageButton>(Resource.Id.irizvg);
            irizvg.Click += irizVg_Click;

            irizTD = view.FindViewById<ImageButton>(Resource.Id.irizTD);
            irizTD.Click += irizTD_Click;

            return view;

        }

        private void irizonlineBooking_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/iriz/online-booking"));
            StartActivity(intent);
        }

        private void irizTD_Click(object sender, EventArgs e)
        {

            // Swaps in a new Testdrive fragment. Because of AddToBackStack, pressing Back restores
            // this page.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void irizSite_Click(object sender, EventArgs e)
        {
            // Launches an external app for the model's web page. StartActivity fails if no app
            // handles https URIs.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/iriz"));
            StartActivity(intent);
        }

        private void irizBroch_Click(object sender, EventArgs e)
        {
            // The brochure opens outside the app through a view intent for its PDF URL.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/iriz/IRIZ_Brochure.pdf"));
            StartActivity(intent);
        }
        private void irizVg_Click(object sender, EventArgs e)
        {
            // The virtual gallery, PgIriz_vg, takes over frame_layout, and the transaction is
            // pushed so Back returns here.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            PgIriz_vg td = new PgIriz_vg();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }
}
