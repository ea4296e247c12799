/*
 * Draws one model page inside HomeActivity. It sets the activity's toolbar as the action bar with
 * a menu icon and feeds a slider five image URLs stamped with the current time. It then attaches
 * handlers to four buttons. Two handlers hand a web page URL or a brochure URL to other apps. The
 * other two put the virtual gallery or the test drive fragment in frame_layout and keep this page
 * on the back stack, so Back returns to it.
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
    class PgPersona : Fragment
    {
        ImageButton personasite, personabroch;
        ImageButton personavg;
        ImageButton personaTD, personaonlinebooking;

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Base behaviour only.
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.pgPersona, container, false);
            // A host that is not HomeActivity makes this cast throw before anything is shown.
            var toolbar = ((HomeActivity)Activity).FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            // Only a toolbar that is present is promoted to the support action bar and given the
            // ic_menu up icon.
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // The v query holds the creation time to the second, so a view made at 18:00:00 and
            // one made at 18:00:01 request different URLs for the same picture.
            string[] imgArr = {"https://storage.example/gallery/persona/1.jpg?v="+DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/persona/2.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/persona/3.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/persona/4.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss"),
                "https://storage.example/gallery/persona/5.jpg?v="+ DateTime.Now.ToString("yyMMddHHmmss")};

            // The slider here is flipper_layout5 in pgPersona.
            FlipperLayout flipperLayout = view.FindViewById<FlipperLayout>(Resource.Id.flipper_layout5);

            // Scrolls to the next image every 6 seconds.
            flipperLayout.ScrollTimeInSec = 6;
            // Kept at 5 to match imgArr. A bigger number overruns the array.
            int iArrCount = 5;
            for (int i = 0; i < iArrCount; i++)
            {
                FlipperView flipperView = new FlipperView(Context);
                // Each image is stretched with FitXy to fill its slide.
                flipperView.SetImageUrl(imgArr[i]).SetImageScaleType(ImageView.ScaleType.FitXy);

                flipperLayout.AddFlipperView(flipperView);
            }

            personasite = view.FindViewById<ImageButton>(Resource.Id.personasite);
            personasite.Click += personaSite_Click;

            personabroch = view.FindViewById<ImageButton>(Resource.Id.personabroch);
            personabroch.Click += personaBroch_Click;

            personavg = view.FindViewById<ImageButton>(Resource.Id.personavg);
            personavg.Click += personaVg_Click;

            personaTD = view.FindViewById<ImageButton>(Resource.Id.personaTD);
            personaTD.Click += personaTD_Click;
            return view;

        }

        private void personaTD_Click(object sender, EventArgs e)
        {

            // Opens the test drive form in place of this page. The back-stack entry means Back
            // comes back here.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            Testdrive td = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
        private void personaSite_Click(object sender, EventArgs e)
        {
            // Sends the model's web page to an external app through an ACTION_VIEW intent.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.proton.com/en/find-a-car/persona"));
            StartActivity(intent);
        }

        private void personaBroch_Click(object sender, EventArgs e)
        {
            // The brochure PDF opens in another app. StartActivity throws if none can take the
            // URL.
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://storage.example/gallery/persona/PERSONA_Brochure.pdf"));
            StartActivity(intent);
        }
        private void personaVg_Click(object sender, EventArgs e)
        {
            // Loads the PgPersona_vg virtual gallery into frame_layout, with a back-stack entry so
            // Back returns to this page.
            FragmentTransaction trans = this.FragmentManager.BeginTransaction();
            PgPersona_vg td = new PgPersona_vg();
            trans.Replace(Resource.Id.frame_layout, td);
            trans.AddToBackStack(null);
            trans.Commit();
        }
    }
}
