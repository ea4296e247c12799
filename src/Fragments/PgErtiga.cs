/*
 * Builds a model showcase page. OnCreateView inflates the layout, installs the host activity's
 * toolbar as the action bar, and fills a five-image auto-scrolling slider from fixed URLs. It then
 * wires three image buttons: one opens a web page and one a PDF brochure through view intents, and
 * the third swaps this fragment for a Testdrive fragment. The host activity must be a
 * HomeActivity, because the cast in OnCreateView throws otherwise.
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
    class PgErtiga : Fragment
    {

        ImageButton ertigasite, ertigabroch;
        /// <summary>
        /// Keeps the inflated root so it outlives OnCreateView.
        /// </summary>
        View view;
        ImageButton ertigaTD, ertigavg;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.pgErtiga, container, false);
            // The toolbar belongs to the activity's own layout, not this fragment's, so it is
            // found through the activity.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            // When the toolbar exists it becomes the support action bar, and its up indicator is
            // replaced by the ic_menu drawable.
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // These URLs have no timestamp suffix, unlike the other model pages, so each request
            // for an image uses the same string.
            string[] imgArr = {"https://storage.example/gallery/ertiga/1.jpg",
                "https://storage.example/gallery/ertiga/2.jpg",
                "https://storage.example/gallery/ertiga/3.jpg",
                "https://storage.example/gallery/ertiga/4.jpg",
                "https://storage.example/gallery/ertiga/5.jpg"};

            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout);

            // The slider is set to scroll every 6 seconds.
            flipperLayout.ScrollTimeInSec = 6;
            // Must not exceed imgArr.Length. A larger count reads past the array and throws
            // IndexOutOfRangeException.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                FlipperView flipperView = new FlipperView(Context);
                // Each page gets its own FlipperView that stretches its image to fill the slot
                // with FitXy, which ignores aspect ratio.
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            ertigasite = view.FindViewById<ImageButton>(Resource.Id.ertigasite);
            ertigasite.Click += ertigaSite_Click;

            ertigabroch = view.FindViewById<ImageButton>(Resource.Id.ertigabroch);
            ertigabroch.Click += ertigaBroch_Click;

            ertigaTD = view.FindViewById<ImageButton>(Resource.Id.ertigaTD);
            ertigaTD.Click += ertigaTD_Click;

            return view;

        }

        private void ertigaTD_Click(object sender, EventArgs e)
        {
            // Replaces whatever sits in the activity's frame_layout container with a new Testdrive
            // fragment. Adding the transaction to the back stack lets Back return to this page.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        private void ertigaSite_Click(object sender, EventArgs e)
        {
            // An ACTION_VIEW intent for an https URI goes to whichever app handles web links.
            // StartActivity throws if the device has none.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/Find-a-Car/Ertiga"));
            StartActivity(intent);
        }

        private void ertigaBroch_Click(object sender, EventArgs e)
        {
            // The brochure PDF is handed off by URL to an external viewer, not rendered inside the
            // app.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/ertiga/PROTON_Ertiga_Brochure.pdf"));
            StartActivity(intent);
        }

     

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

    }
}
