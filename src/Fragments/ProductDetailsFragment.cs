/*
 * Shows one product's details: OnCreateView takes the product id from the fragment arguments,
 * fetches the product, and fills in its name, price, description and main picture loaded from a
 * remote path. The cart button adds the product to the local cart and updates the cart count shown
 * on the home activity. BindCarousel fills an image pager with given bitmaps or a single logo and
 * links the tab indicator to it; GetColorNameList and RefreshPage work on their own when called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Adapters;
using WELVONOR.Helpers;
using Newtonsoft.Json;
using Google.Android.Material.Tabs;
using AndroidX.ViewPager.Widget;
using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;
using SQLite;
using System.IO;
using AndroidX.AppCompat.Widget;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    public class ProductDetailsFragment : AndroidX.Fragment.App.Fragment
    {

        /// <summary>
        /// Creates the fragment with an empty argument bundle; the caller puts "ProductId" into it.
        /// </summary>
        public static ProductDetailsFragment NewInstance()
        {
            return new ProductDetailsFragment { Arguments = new Bundle() };
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        TextView textView;
        TabLayout tabLayout;
        ViewPager productImages;
        FFImageLoading.Views.ImageViewAsync productimage;
        ProductListing productListing;
        string selectedColor = string.Empty;
        AndroidX.AppCompat.Widget.Toolbar toolbar;

        /// <summary>
        /// Replaces the color list with the colors the server returns for the product id.
        /// </summary>
        public void GetColorNameList(int productid)
        {
            ColorNameList = new JavaList<ColorCodeModel>();

            var cList = ApiHelper.GetColorCode(productid);
            foreach (var item in cList)
            {
                ColorNameList.Add(item);

            }

        }
        JavaList<ColorCodeModel> ColorNameList;

        /// <summary>
        /// Database file in the app's personal folder, shared by every instance.
        /// </summary>
        static string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // GetInt returns 0 when "ProductId" is absent.
            var id = Arguments.GetInt("ProductId");

            productListing = ApiHelper.GetProductById(id);

            View view = inflater.Inflate(Resource.Layout.ProductDetailsLyt, null);

            var tvCartItems = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            int totalcount = AddtoCartHelper.GetAddtoCartCount();

            productimage = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.productimage);

            tabLayout = (TabLayout)view.FindViewById(Resource.Id.indicator);
            // The file extension follows the MIME type, .jpg by default; because the jpeg check
            // runs last, a type containing "jpeg" ends up as .jpeg.
            if (productListing.PictureId != null)
            {
                string extension = ".jpg";
                if (productListing.MimeType.Contains("png"))
                {
                    extension = ".png";
                }
                if (productListing.MimeType.Contains("jpeg"))
                {
                    extension = ".jpeg";
                }
                // The picture id is left-padded with zeros to seven digits, so id 42 gives a file
                // name of 0000042_0.jpg.
                var img = "https://shop.northwind.example/eshopdev/images/" + productListing.PictureId.ToString().PadLeft(7, '0') + "_0" + extension;

                // Retries up to three times 200 ms apart and falls back to a local placeholder
                // image on error.
                ImageService.Instance.LoadUrl(img).Retry(3, 200).ErrorPlaceholder("no_image.png", ImageSource.Filepath).Into(productimage);
            }

            view.FindViewById<TextView>(Resource.Id.productname).Text = productListing.Name;
            view.FindViewById<TextView>(Resource.Id.price).Text = productListing.Currency + " " + string.Format("{0:N2}", productListing.Price);
            view.FindViewById<TextView>(Resource.Id.description).Text = productListing.Description;

            Button cartbtn = view.FindViewById<Button>(Resource.Id.cartbtn);
            // Adds the product, then reads the count again so the toolbar field and the home
            // activity badge show the new total.
            cartbtn.Click += delegate
            {
                AddtoCartHelper.AddToCart(productListing, Activity);
                var db = new SQLiteConnection(dbPath);
                totalcount = AddtoCartHelper.GetAddtoCartCount();
                if (textView != null) { textView.Text = totalcount.ToString(); }
                if (Activity is HomeActivity) { (Activity as HomeActivity).cartnumber.Text = totalcount.ToString(); }

            };

            return view;
        }

        /// <summary>
        /// async void so it can await decoding the logo when no images are given; a null list
        /// yields a one-image carousel.
        /// </summary>
        async void BindCarousel(List<Bitmap> images)
        {
            if (images != null)
            {
                productImages.RemoveAllViews();
                productImages.Adapter = new ProductImagesAdapter(Context, images);
            }
            else
            {

                var drawable = await BitmapFactory.DecodeResourceAsync(Resources, Resource.Drawable.logo_medium);
                var bitmapList = new List<Bitmap> { drawable };
                images = bitmapList;
                productImages.Adapter = new ProductImagesAdapter(Context, images);

            }

            // The second argument makes the tab layout follow adapter changes of the pager.
            tabLayout.SetupWithViewPager(productImages, true);

        }

        /// <summary>
        /// Replaces the content frame with a new instance of this fragment and keeps the old one on
        /// the back stack.
        /// </summary>
        private void RefreshPage()
        {
            var frag = new ProductDetailsFragment();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.contentFrame, frag);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

    }
}
