/*
 * Shows a model's page: a toolbar set up on the HomeActivity host, a five-image slider, and
 * buttons for the web page, brochure, virtual gallery and test drive. Slider URLs carry a
 * timestamp query so each new view requests fresh URLs. The site and brochure buttons launch view
 * intents for external apps. The gallery and test-drive buttons replace the content of the
 * activity's frame_layout with another fragment and push the change onto the back stack.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using System.Net.Http;
using Android.Widget;
using Newtonsoft.Json;
using AndroidX.Fragment.App;
using System;
using AndroidX.AppCompat.Widget;
using TechnoLifeStyle.ImageSlider;
using Android.Util;

namespace WELVONOR.Fragments
{
    class PgExora : Fragment
    {
        ImageButton exorasite, exorabroch;
        ImageButton exoraTD,exoravg;
        ImageButton download;
        ImageButton exoraonlinebooking;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Adds nothing beyond the base lifecycle call.
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)

        {
            View view = inflater.Inflate(Resource.Layout.pgExora, container, false);
            // The cast to HomeActivity throws InvalidCastException if this fragment is hosted by
            // any other activity.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // The yyMMddHHmmss suffix makes each URL unique to the second, so a URL-keyed cache
            // will not match an earlier load. For example, a view created at 14:05:09 gets a
            // suffix ending in 140509, and one created a second later ends in 140510.
            string[] imgArr = {"https://storage.example/gallery/exora/1.jpg?v="+DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/exora/2.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/exora/3.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/exora/4.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/exora/5.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss")};

            // Each model layout gives its slider its own id, here flipper_layout1, and it must
            // match the id in pgExora.
            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout1);

            // Each image in the slider stays up for 6 seconds.
            flipperLayout.ScrollTimeInSec = 6;
            // Hard-coded to the array size. If the array is shortened without changing this, the
            // loop throws.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                FlipperView flipperView = new FlipperView(Context);
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            exorasite = view.FindViewById<ImageButton>(Resource.Id.exorasite);
            exorasite.Click += exoraSite_Click;

            exorabroch = view.FindViewById<ImageButton>(Resource.Id.exorabroch);
            exorabroch.Click += exoraBroch_Click;

            // Opens the virtual gallery fragment.
            exoravg = view.FindViewById<ImageButton>(Resource.Id.exoravg);
            exoravg.Click += exoraVg_Click;
            exoraTD = view.FindViewById<ImageButton>(Resource.Id.exoraTD);
            exoraTD.Click += exoraTD_Click;

            return view;

        }

        private void download_Click(object sender, EventArgs e)
        {
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Pgexora_radioEManual radio_eman = new Pgexora_radioEManual();
            trans.Replace(Resource.Id.frame_layout, radio_eman);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void exoraTD_Click(object sender, EventArgs e)
        {
            // Test drive booking is shared by every model page and replaces this page inside
            // frame_layout. Back pops it off the stack.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void exoraSite_Click(object sender, EventArgs e)
        {
            // Opens the model's web page in an external browser or any other app that takes https
            // links.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/Find-a-Car/Exora"));
            StartActivity(intent);
        }

        private void exoraBroch_Click(object sender, EventArgs e)
        {
            // Hands the brochure PDF URL to an external app. StartActivity throws
            // ActivityNotFoundException when nothing can open it.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/exora/EXORA_Brochure.pdf"));
            StartActivity(intent);
        }

        private void exoraVg_Click(object sender, EventArgs e)
        {
            // Uses the same back-stack replace as the test drive, but with the PgExora_vg
            // fragment.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            PgExora_vg td = new PgExora_vg();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }
}
