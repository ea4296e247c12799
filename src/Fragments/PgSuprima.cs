/*
 * Builds the Suprima model page in three steps: it inflates Pg_Suprima, takes over the activity's
 * toolbar and loads five remote photos into an image slider. It then wires three image buttons.
 * Two of them open a web page or brochure in another app through ACTION_VIEW intents, and the
 * third swaps the Testdrive fragment into frame_layout with a back-stack entry.
 */
using System;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using FFImageLoading.Views;
using Android.Preferences;
using Android.Net;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Services;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using TechnoLifeStyle.ImageSlider;

namespace WELVONOR.Fragments
{
    class PgSuprima : Fragment
    {
        ImageButton suprimasite, suprimabroch, suprimaTD, suprimavg;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Pg_Suprima, container, false);

            // The toolbar is looked up in the activity, outside this fragment's view, and the
            // casts throw InvalidCastException unless the host is HomeActivity.
            var toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarcar);
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // These addresses carry no time-stamp query, so an image cache keyed on the URL may
            // keep serving an earlier download of the same file.
            string url1 = "https://mediastorage.example/gallery/suprima/1.jpg";
            string url2 = "https://mediastorage.example/gallery/suprima/2.jpg";
            string url3 = "https://mediastorage.example/gallery/suprima/3.jpg";
            string url4 = "https://mediastorage.example/gallery/suprima/4.jpg";
            string url5 = "https://mediastorage.example/gallery/suprima/5.jpg";
            var imageSrcArr = new[] { url1, url2, url3, url4, url5 };

            var flipperLayout = view.FindViewById<TechnoLifeStyle.ImageSlider.FlipperLayout>(Resource.Id.imageBindingListSuprima);
            flipperLayout.ScrollTimeInSec = 6;
            var arrlen = imageSrcArr.Length;
            // Slides are added in array order. FitXy fills each view fully, distorting images
            // whose aspect ratio differs from the view.
            for (int i = 0; i < arrlen; ++i)
            {
                var flipperView = new TechnoLifeStyle.ImageSlider.FlipperView(Context);
                flipperView.SetImageUrl(imageSrcArr[i])
                    .SetImageScaleType(ImageView.ScaleType.FitXy);
                flipperLayout.AddFlipperView(flipperView);
            }

            // Each id must exist in Pg_Suprima; otherwise FindViewById yields null and the event
            // subscription throws NullReferenceException.
            suprimasite = view.FindViewById<ImageButton>(Resource.Id.imgsup1);
            suprimasite.Click += suprimaSite_Click;

            suprimabroch = view.FindViewById<ImageButton>(Resource.Id.imgsup2);
            suprimabroch.Click += suprimaBroch_Click;

            suprimaTD = view.FindViewById<ImageButton>(Resource.Id.imgTDrive9);
            suprimaTD.Click += suprimaTD_Click;

            return view;
        }

        /// <summary>
        /// The replacement runs once the scheduled commit executes. The unnamed back-stack entry
        /// makes Back return to this page instead of leaving it.
        /// </summary>
        void suprimaTD_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            Testdrive frag = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// An implicit view intent lets the system pick a browser. StartActivity throws
        /// ActivityNotFoundException when nothing can open the link.
        /// </summary>
        void suprimaSite_Click(object sender, EventArgs e)
        {
            string url = "https://www.carbrand.example/en/Find-a-Car/Suprima-S";
            var uri = Android.Net.Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// The brochure is handed over as a plain link, so the receiving app decides whether to
        /// show or download the file.
        /// </summary>
        void suprimaBroch_Click(object sender, EventArgs e)
        {
            string urlbroch = "https://mediastorage.example/gallery/suprima/Suprima_Brochure.pdf";
            var uri = Android.Net.Uri.Parse(urlbroch);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }
    }
}
