/*
 * Fills one model's page. The toolbar from HomeActivity becomes the action bar, and a slider
 * cycles through five timestamp-tagged images. Three buttons are wired: two open the model's web
 * page or its PDF brochure in external apps, and the test drive button replaces this fragment in
 * frame_layout while keeping it on the back stack. Activity is cast to HomeActivity, so any other
 * host throws.
 */
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Android.Widget;
using System;
using TechnoLifeStyle.ImageSlider;
using AndroidX.AppCompat.Widget;
using Android.Content;

namespace WELVONOR.Fragments
{
    class PgPreve : Fragment
    {

        ImageButton prevesite, prevebroch;
        ImageButton preveTD, prevevg;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Simply forwards to the base implementation.
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)

        {
            View view = inflater.Inflate(Resource.Layout.pgPreve, container, false);
            // The toolbar comes from the activity's layout. When it is absent, the action bar
            // setup is skipped.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // Every URL ends with the current time to the second, so reopening the page a second
            // or more later produces URLs not seen before. For example, a time of 07:45:30 ends
            // the suffix in 074530.
            string[] imgArr = {"https://storage.example/gallery/preve/1.jpg?v="+DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/preve/2.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/preve/3.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/preve/4.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/preve/5.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss")};

            // flipper_layout6 is the slider's id in pgPreve.
            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout6);

            // Advances the slider every 6 seconds.
            flipperLayout.ScrollTimeInSec = 6;
            // Has to equal the length of imgArr, or indexing fails inside the loop.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                FlipperView flipperView = new FlipperView(Context);
                // Loads each image from its URL and stretches it to the slide with FitXy.
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            prevesite = view.FindViewById<ImageButton>(Resource.Id.prevesite);
            prevesite.Click += preveSite_Click;

            prevebroch = view.FindViewById<ImageButton>(Resource.Id.prevebroch);
            prevebroch.Click += preveBroch_Click;

            preveTD = view.FindViewById<ImageButton>(Resource.Id.preveTD);
            preveTD.Click += preveTD_Click;

            return view;

        }

        private void preveTD_Click(object sender, EventArgs e)
        {

            // Replaces this page inside frame_layout with Testdrive. AddToBackStack lets Back undo
            // the swap.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
        private void preveSite_Click(object sender, EventArgs e)
        {
            // An external app opens the model's web page. StartActivity throws when no app can
            // handle it.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/Find-a-Car/Preve"));
            StartActivity(intent);
        }

        private void preveBroch_Click(object sender, EventArgs e)
        {
            // Hands the PDF brochure URL to another app through an ACTION_VIEW intent.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/preve/Preve_Brochure.pdf"));
            StartActivity(intent);
        }
    }
}
