/*
 * Shows one car location passed in through the fragment arguments: its name, its coordinates and a
 * stored picture. It can also hand the coordinates to an external maps app. OnCreate applies the
 * saved app language, falling back to English, before the view is built.
 */
using System;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;
using WELVONOR.Net.Helpers;
using FFImageLoading.Work;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using System.IO;
using Android.Graphics;

namespace WELVONOR.Fragments
{
    public class LocateCarDetails : Fragment
    {
        /// <summary>
        /// Not read by any code in this class.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        string filename = string.Empty, ImageFile = string.Empty, locName = string.Empty, locLat = string.Empty, locLong = string.Empty;
        FFImageLoading.Views.ImageViewAsync locPic;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var res = Resources;
            var dm = res.DisplayMetrics;
            var config = res.Configuration;
            // An empty language setting selects English and resets the stored language index to 0.
            if (Settings.LocaleLanguage != String.Empty)
            {
                config.SetLocale(new Java.Util.Locale(Settings.LocaleLanguage));
            }
            else
            {
                config.SetLocale(new Java.Util.Locale("en"));
                Settings.LocaleLanguageId = 0;
            }
            res.UpdateConfiguration(config, dm);
        }

        /// <summary>
        /// The arguments bundle starts empty. The caller must add imageURL, locationName, latitude
        /// and longitude before the view is created.
        /// </summary>
        public static LocateCarDetails NewInstance()
        {
            var fragment = new LocateCarDetails { Arguments = new Bundle() };
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_locatecar_details, container, false);
            // Despite its key name, imageURL is used as a file name inside the CarLocator folder.
            ImageFile = Arguments.GetString("imageURL");
            locName = Arguments.GetString("locationName");
            locLat = Arguments.GetString("latitude");
            locLong = Arguments.GetString("longitude");

            TextView locationName = view.FindViewById<TextView>(Resource.Id.locatecar_location);
            TextView latitude = view.FindViewById<TextView>(Resource.Id.locatecar_latitude);
            TextView longitude = view.FindViewById<TextView>(Resource.Id.locatecar_longitude);
            locationName.Text = locName;
            latitude.Text = locLat;
            longitude.Text = locLong;

            Button btnGotoMap = view.FindViewById<Button>(Resource.Id.btnGotoMap);
            btnGotoMap.Click += btnGotoMap_Click;

            using (ImageView imgView = view.FindViewById<ImageView>(Resource.Id.locatecar_image))
            {
                string filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                filePath = System.IO.Path.Combine(filePath, "CarLocator");
                // Creating the folder leaves an existing one in place, so the picture path below
                // always has a parent directory.
                if (!System.IO.File.Exists(filePath))
                {
                    System.IO.Directory.CreateDirectory(filePath);
                }
                var image = System.IO.Path.Combine(filePath, ImageFile);

                // When no such file exists, the image view keeps its layout default.
                if (File.Exists(image))
                {
                    Bitmap bitmapImage = BitmapFactory.DecodeFile(image);
                    imgView.SetImageBitmap(bitmapImage);
                }
            }
            return view;
        }

        void btnGotoMap_Click(object sender, EventArgs e)
        {
            CrossExternalMaps.Current.NavigateTo(locName, Convert.ToDouble(locLat), Convert.ToDouble(locLong), NavigationType.Default);
        }

        public override void OnDestroyView()
        {
            // Releases the locPic image view, if one was set, and clears the field before the base
            // teardown runs.
            if (locPic != null)
            {
                FFImageLoading.ObjectExtensions.TryDispose(locPic);
                locPic = null;
            }
            base.OnDestroyView();
        }


    }
}
