/*
 * Builds the X70 model page. OnCreateView inflates Pg_X70 into a field, borrows the activity's
 * toolbar and fills a slider with five photos whose URLs carry a time stamp. It then wires four
 * image buttons. Three of them open the model site, brochure or booking page in another app, and
 * the fourth pushes the PgX70_vg fragment into frame_layout on the back stack.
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
using TechnoLifeStyle.ImageSlider;

namespace WELVONOR.Fragments
{
    class PgX70 : Fragment
    {
        /// <summary>
        /// Holds the inflated page for the fragment's lifetime, set anew each time OnCreateView
        /// runs.
        /// </summary>
        View view;
        ImageButton x70site, x70broch, x70OB, x70TD, x70download, x70vg;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.Pg_X70, container, false);

            // The cast requires a HomeActivity host; the toolbar itself is found in the activity's
            // views because it is not part of this layout.
            var toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbarcar);
            if (toolbar != null)
            {
                ((HomeActivity)Activity).SetSupportActionBar(toolbar);
                ((HomeActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu);
            }

            // The yyMMddHHmmss stamp changes every second, so a URL-keyed image cache sees new
            // addresses on each later visit. Each line reads the clock separately, so stamps may
            // differ by a second.
            string url1 = "https://mediastorage.example/gallery/x70/1.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url2 = "https://mediastorage.example/gallery/x70/2.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url3 = "https://mediastorage.example/gallery/x70/3.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url4 = "https://mediastorage.example/gallery/x70/4.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            string url5 = "https://mediastorage.example/gallery/x70/5.jpg?v=" + DateTime.Now.ToString("yyMMddHHmmss");
            var imageSrcArr = new[] { url1, url2, url3, url4, url5 };

            var flipperLayout = view.FindViewById<TechnoLifeStyle.ImageSlider.FlipperLayout>(Resource.Id.imageBindingListX70);
            flipperLayout.ScrollTimeInSec = 6;
            var arrlen = imageSrcArr.Length;
            // Photos are added in array order, each stretched to its view with FitXy.
            for (int i = 0; i < arrlen; ++i)
            {
                var flipperView = new TechnoLifeStyle.ImageSlider.FlipperView(Context);
                flipperView.SetImageUrl(imageSrcArr[i])
                    .SetImageScaleType(ImageView.ScaleType.FitXy);
                flipperLayout.AddFlipperView(flipperView);
            }

            x70site = view.FindViewById<ImageButton>(Resource.Id.imgx701);
            x70site.Click += x70Site_Click;

            x70broch = view.FindViewById<ImageButton>(Resource.Id.imgx702);
            x70broch.Click += x70Broch_Click;

            // Every id must be present in Pg_X70, or the null result from FindViewById makes the
            // subscription throw.
            x70OB = view.FindViewById<ImageButton>(Resource.Id.imgx703);
            x70OB.Click += x70OB_Click;

            x70vg = view.FindViewById<ImageButton>(Resource.Id.imgx704);
            x70vg.Click += x70Vg_Click;

            return view;
        }

        /// <summary>
        /// Like the other link handlers, this throws ActivityNotFoundException from StartActivity
        /// if no app accepts an ACTION_VIEW intent for the address.
        /// </summary>
        void x70OB_Click(object sender, EventArgs e)
        {
            string url = "https://www.carbrand.example/en/find-a-car/x70/online-booking";
            var uri = Android.Net.Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        void x70Site_Click(object sender, EventArgs e)
        {
            string url = "https://www.carbrand.example/en/find-a-car/x70";
            var uri = Android.Net.Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        void x70Broch_Click(object sender, EventArgs e)
        {
            string urlbroch = "https://mediastorage.example/gallery/x70/X70_Brochure.pdf";
            var uri = Android.Net.Uri.Parse(urlbroch);

            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// The scheduled replacement goes onto the back stack without a name, so Back restores this
        /// page.
        /// </summary>
        void x70Vg_Click(object sender, EventArgs e)
        {
            var trans = FragmentManager.BeginTransaction();
            PgX70_vg frag = new PgX70_vg();
            trans.Replace(Resource.Id.frame_layout, frag);
            trans.AddToBackStack(null);
            trans.Commit();
        }

        /// <summary>
        /// Placed after OnCreateView in the file, but the framework still calls OnCreate first; it
        /// only forwards to the base class.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
