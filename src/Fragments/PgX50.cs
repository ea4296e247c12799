/*
 * Builds the X50 model page. It points the activity's toolbar at a back arrow, fills an
 * auto-flipping image carousel from four remote PNGs, and wires four image buttons that each start
 * an ACTION_VIEW intent for a web page or PDF. Unlike the other model screens, no fragment
 * transaction happens here. Every button hands its link to whichever app on the device handles it,
 * and this fragment stays where it is.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using System;
using Newtonsoft.Json;
using System.Net.Http;
using FFImageLoading;
using Android.Content;
using Android.Widget;
using TechnoLifeStyle.ImageSlider;
using Plugin.Media;
using Android.Net;

namespace WELVONOR.Fragments

{
    class PgX50 : Fragment
    {
        /// <summary>
        /// Root view kept in a field; it is reassigned each time OnCreateView runs.
        /// </summary>
        View view;
        private ImageButton x50site;
        private ImageButton x50broch;
        private ImageButton x50quickguide;
        private ImageButton x50TD;
        private ImageButton x50download;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            view = inflater.Inflate(Resource.Layout.pgx50, container, false);

            // Looked up on the activity, since this fragment's view is not attached yet. A missing
            // toolbar just skips the setup, while a host that is not a HomeActivity would throw on
            // the cast.
            AndroidX.AppCompat.Widget.Toolbar toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);

                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back_white);
            }


            // Each URL gets a query value built from the current time, from two-digit year down to
            // seconds. Every inflation therefore asks for URLs an image cache has not seen and
            // refetches the PNGs. The four clock reads are separate, so their values can differ by
            // a second.
            string[] IMAGES = {"https://files.carapp.example/gallery/x50/1.png?v=" + DateTime.Now.ToString("yyMMddHHmmss"),
                                  "https://files.carapp.example/gallery/x50/2.png?v=" + DateTime.Now.ToString("yyMMddHHmmss"),
                                  "https://files.carapp.example/gallery/x50/3.png?v=" + DateTime.Now.ToString("yyMMddHHmmss"),
                                     "https://files.carapp.example/gallery/x50/4.png?v=" + DateTime.Now.ToString("yyMMddHHmmss") };

            FlipperLayout flipper = view.FindViewById<FlipperLayout>(Resource.Id.flipper);
            flipper.ScrollTimeInSec = 6;     //SET FLIPPING TIME IN SECONDS
            int length = IMAGES.Length;
            for (int i = 0; i < length; i++)
            {
                FlipperView flipper_view = new FlipperView(Context);
                // FitXy stretches each image to fill the slide in both directions, ignoring its
                // aspect ratio.
                flipper_view.SetImageUrl(IMAGES[i]).SetImageScaleType(ImageView.ScaleType.FitXy);
                flipper.AddFlipperView(flipper_view);

            }

            x50site = (ImageButton)view.FindViewById(Resource.Id.btnSite);
            x50site.Click += x50Site_Click;

            x50broch = (ImageButton)view.FindViewById(Resource.Id.btnBroch);
            x50broch.Click += x50Broch_Click;

            x50download = (ImageButton)view.FindViewById(Resource.Id.ibtnDownload);
            x50download.Click += download_Click;

            // The layout id says X70, but the button opens the X50 quick guide PDF.
            x50quickguide = (ImageButton)view.FindViewById(Resource.Id.btnX70VG);
            x50quickguide.Click += x50QuickGuide_Click;


            return view;


        }

        private void x50QuickGuide_Click(object sender, EventArgs e)
        {

            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/x50/X50_Quick_Guide.pdf"));
            StartActivity(intent);
        }

        private void download_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/x50/X50_Multimedia_manual.pdf"));
            StartActivity(intent);
        }

        private void x50Site_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.carmaker.example/en/find-a-car/x50"));

             StartActivity(intent);
        }

        private void x50Broch_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://files.carapp.example/gallery/x50/X50_Brochure.pdf"));
            StartActivity(intent);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

    }


}
