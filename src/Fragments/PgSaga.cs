/*
 * Builds a vehicle model page. OnCreateView inflates Pg_Saga, points the host activity's toolbar
 * at this page, fills an image slider with five remote photos and wires the image buttons to click
 * handlers. Handlers either pass a web address to another app through an ACTION_VIEW intent or
 * swap another fragment into the activity's frame_layout container. Fragments swapped in that way
 * are pushed onto the back stack, so Back returns to this page.
 */
using System;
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
using System.Net.Http;

namespace WELVONOR.Fragments
{
    class PgSaga : Fragment
    {
        ImageButton sagasite, sagabroch, sagavg, sagaTD, sagaonlinebooking;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Pg_Saga, container, false);

            // The toolbar lives in the activity's view tree, not the inflated page, so it is
            // looked up there. The casts assume the host is HomeActivity and throw
            // InvalidCastException otherwise.
            var toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarcar);
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // The query stamp is the current time down to the second, 12 digits in yyMMddHHmmss
            // order. A cache keyed on the full URL therefore sees a new address on a later visit.
            // DateTime.Now is read once per line, so the five stamps can differ if a second passes
            // between them.
            string url1 = "https://mediastorage.example/gallery/saga/1.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url2 = "https://mediastorage.example/gallery/saga/2.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url3 = "https://mediastorage.example/gallery/saga/3.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url4 = "https://mediastorage.example/gallery/saga/4.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url5 = "https://mediastorage.example/gallery/saga/5.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            var imageSrcArr = new[] { url1, url2, url3, url4, url5 };

            var flipperLayout = view.FindViewById<TechnoLifeStyle.ImageSlider.FlipperLayout>(Resource.Id.imageBindingList);
            flipperLayout.ScrollTimeInSec = 6;
            var arrlen = imageSrcArr.Length;

            // One FlipperView is added per address in array order, so the photos cycle 1 to 5.
            // FitXy stretches each image to the view's bounds without keeping its aspect ratio.
            for (int i = 0; i < arrlen; ++i)
            {
                var flipperView = new TechnoLifeStyle.ImageSlider.FlipperView(Context);
                flipperView.SetImageUrl(imageSrcArr[i])
                    .SetImageScaleType(ImageView.ScaleType.FitXy);
                flipperLayout.AddFlipperView(flipperView);
            }

            // FindViewById returns null when the layout lacks the id, and the += would then throw,
            // so every id used here must exist in Pg_Saga.
            sagasite = view.FindViewById<ImageButton>(Resource.Id.imgsaga1);
            sagasite.Click += sagaSite_Click;

            sagabroch = view.FindViewById<ImageButton>(Resource.Id.imgsaga2);
            sagabroch.Click += sagaBroch_Click;

            sagavg = view.FindViewById<ImageButton>(Resource.Id.imgsaga4);
            sagavg.Click += sagaVg_Click;

            sagaTD = view.FindViewById<ImageButton>(Resource.Id.imgTDrive8);
            sagaTD.Click += sagaTD_Click;

            return view;
        }

        /// <summary>
        /// If no installed app can handle the link, StartActivity throws ActivityNotFoundException.
        /// </summary>
        void sagaonlineBooking_Click(object sender, EventArgs e)
        {
            string url = "https://www.carbrand.example/en/find-a-car/saga/online-booking ";
            var uri = Android.Net.Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Commit only schedules the replacement. AddToBackStack(null) records it without a name,
        /// so Back pops Testdrive and restores this page.
        /// </summary>
        void sagaTD_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            Testdrive frag = new Testdrive();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        void sagaSite_Click(object sender, EventArgs e)
        {
            string url = "https://www.carbrand.example/en/Find-a-Car/Saga";
            var uri = Android.Net.Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        void sagaBroch_Click(object sender, EventArgs e)
        {
            string urlbroch = "https://mediastorage.example/gallery/saga/SAGA_Brochure.pdf";
            var uri = Android.Net.Uri.Parse(urlbroch);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// Same transaction pattern as sagaTD_Click, leading to the Pgsaga_vg page.
        /// </summary>
        void sagaVg_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            Pgsaga_vg frag = new Pgsaga_vg();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();
        }

    }
}
