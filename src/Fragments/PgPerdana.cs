/*
 * Presents a model page with an auto-advancing slider of five images. Each image URL carries the
 * creation time so every view requests fresh URLs. The page also has three buttons: the web page
 * and the brochure go out to external apps through view intents, and test drive replaces this
 * fragment with Testdrive in the activity's frame_layout. OnCreateView casts Activity to
 * HomeActivity, so the fragment only works inside that activity.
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
    class PgPerdana : Fragment
    {
        ImageButton perdanasite, perdanabroch;
        ImageButton perdanaTD;
        ImageButton perdanavg;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Nothing is added to the base call.
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)

        {
            View view = inflater.Inflate(Resource.Layout.pgPerdana, container, false);
            // Looked up in the host activity. A null result just leaves the action bar as it was.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // Appends a timestamp down to the second to every URL. For example, views made at
            // 09:30:00 and 09:30:01 request URLs that differ only in the last two digits of the
            // suffix.
            string[] imgArr = {"https://storage.example/gallery/perdana/1.jpg?v="+DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/perdana/2.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/perdana/3.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/perdana/4.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/perdana/5.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss")};

            // flipper_layout4 is the slider id inside pgPerdana.
            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout4);

            // Sets a 6-second interval between slider images.
            flipperLayout.ScrollTimeInSec = 6;
            // Loop bound that must stay equal to the number of URLs in imgArr.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                // Each slide is a separate FlipperView bound to the fragment's Context.
                FlipperView flipperView = new FlipperView(Context);
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            perdanasite = view.FindViewById<ImageButton>(Resource.Id.perdanasite);
            perdanasite.Click += perdanaSite_Click;

            perdanabroch = view.FindViewById<ImageButton>(Resource.Id.perdanabroch);
            perdanabroch.Click += perdanaBroch_Click;

            perdanaTD = view.FindViewById<ImageButton>(Resource.Id.perdanaTD);
            perdanaTD.Click += perdanaTD_Click;

            return view;

        }

        private void perdanaTD_Click(object sender, EventArgs e)
        {

            // Places a new Testdrive fragment in frame_layout. Recording the transaction on the
            // back stack makes Back return to this page.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
        private void perdanaSite_Click(object sender, EventArgs e)
        {
            // The model's web page opens in whatever app handles https links. If none exists,
            // StartActivity throws.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/Find-a-Car/Perdana"));
            StartActivity(intent);
        }

        private void perdanaBroch_Click(object sender, EventArgs e)
        {
            // Passes the brochure's PDF URL to an external viewer through ACTION_VIEW.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/perdana/Perdana_Brochure.pdf"));
            StartActivity(intent);
        }
    }
}
