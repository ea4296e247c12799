/*
 * Records where the car is parked. On creation the fragment applies the stored UI language to its
 * resources and starts a GPS and address lookup that writes its results into shared settings. The
 * view shows those settings and lets a tap on the image take a camera photo, saved under the
 * current timestamp name. The save button inserts a CarLocation row into the local SQLite file and
 * then swaps in LocateFragment. The labels read the settings once, in OnCreateView, while the save
 * reads them at click time, so a lookup that finishes late is saved but not shown.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SQLite;
using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Views;
using FFImageLoading.Transformations;
using Plugin.Media;
using Plugin.Geolocator;
using Plugin.Permissions.Abstractions;
using Path = System.IO.Path;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace WELVONOR.Fragments
{
    public class LocateCar : Fragment
    {
        /// <summary>
        /// Static, so saves from every LocateCar instance share one lock.
        /// </summary>
        private static object collisionLock = new object();
        /// <summary>
        /// The database file in the app's personal folder; both the view setup and the save handler
        /// open their own connection to it.
        /// </summary>
        private string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// The stamp is taken when the fragment is created and again after each save, so photos
        /// taken before a save overwrite the same file name, a saved row's file is never reused, and
        /// the saved row points at that name even if no photo was taken.
        /// </summary>
        private string filename = DateTime.Now.ToString("yyyyMMddHHmmss");
        /// <summary>
        /// Kept as a field so OnDestroyView can dispose of it.
        /// </summary>
        private ImageViewAsync locPic;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The locale is set on this Resources configuration and applied by
            // UpdateConfiguration, so only strings loaded after this point use it.
            var res = Resources;
            var dm = res.DisplayMetrics;
            var conf = res.Configuration;

            // An empty language setting falls back to English and resets the stored language id to
            // 0.
            if (Net.Helpers.Settings.LocaleLanguage != string.Empty)
            {
                conf.SetLocale(new Java.Util.Locale(Net.Helpers.Settings.LocaleLanguage));
            }
            else
            {
                conf.SetLocale(new Java.Util.Locale("en"));
                Net.Helpers.Settings.LocaleLanguageId = 0;
            }

            res.UpdateConfiguration(conf, dm);

            // Not awaited, so OnCreate returns and the view is built before the lookup ends.
            GetLocation();
        }

        public static LocateCar NewInstance()
        {
            var frag1 = new LocateCar { Arguments = new Bundle() };
            return frag1;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.locate_car, container, false);

            // The table is created here when GetTableInfo lists no columns; the save handler
            // repeats the same check.
            var db = new SQLiteConnection(dbPath);
            var tableInfo = db.GetTableInfo("LocateCar");
            if (!tableInfo.Any())
            {
                db.CreateTable<Helpers.CarLocation>();
                db.Commit();
            }

            locPic = view.FindViewById<ImageViewAsync>(Resource.Id.locPics);
            locPic.Click += async (sender, args) =>
            {
                // The plugin must be initialized before its camera flags are read.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                {
                    Directory = "CarLocator",
                    Name = $"{filename}.jpg"
                });

                // When no photo file comes back, the handler ends and the preview keeps its old
                // image.
                if (file == null)
                {
                    return;
                }

                // The plugin's file is copied to a CarLocator folder under the user's pictures
                // folder.
                string sdImageMainDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
                sdImageMainDirectory = Path.Combine(sdImageMainDirectory, "CarLocator");
                if (!File.Exists(sdImageMainDirectory))
                {
                    Directory.CreateDirectory(sdImageMainDirectory);
                }
                // Overwrite is on because the name repeats for every photo taken until the next
                // save.
                File.Copy(file.Path, Path.Combine(sdImageMainDirectory, $"{filename}.jpg"), true);

                // The preview is decoded from the copy, not from the plugin's file.
                Bitmap bitmap = BitmapFactory.DecodeFile(Path.Combine(sdImageMainDirectory, $"{filename}.jpg"));
                locPic.SetImageBitmap(bitmap);

            };

            var locName = view.FindViewById<TextView>(Resource.Id.carLocName);
            var locLatitude = view.FindViewById<TextView>(Resource.Id.carLatitude);
            var locLongitude = view.FindViewById<TextView>(Resource.Id.carLongitude);

            // The name is sub-locality and locality joined by a comma with no space, for example
            // "A" and "B" give "A,B".
            locName.Text = Net.Helpers.Settings.UserSubLocality + "," + Net.Helpers.Settings.UserLocality;
            locLatitude.Text = Net.Helpers.Settings.UserLatitude;
            locLongitude.Text = Net.Helpers.Settings.UserLongitude;

            var btnSaveLocator = view.FindViewById<Button>(Resource.Id.btnSaveLocator);
            btnSaveLocator.Click += btnSaveLocator_Click;

            return view;
        }

        private void btnSaveLocator_Click(object sender, EventArgs e)
        {
            var db = new SQLiteConnection(dbPath);
            var tableInfo = db.GetTableInfo("LocateCar");
            if (!tableInfo.Any())
            {
                db.CreateTable<Helpers.CarLocation>();
                db.Commit();
            }

            // The row's image name and the next timestamp are set under one lock, so no save can
            // pick up a half-renewed name.
            lock (collisionLock)
            {
                var location = new Helpers.CarLocation();
                location.ImageFile = $"{filename}.jpg";
                location.LocationName = Net.Helpers.Settings.UserSubLocality + "," + Net.Helpers.Settings.UserLocality;
                location.Latitude = Net.Helpers.Settings.UserLatitude;
                location.Longitude = Net.Helpers.Settings.UserLongitude;
                location.CreatedAt = DateTime.Now;
                location.Deleted = false;

                db.Insert(location);
                filename = DateTime.Now.ToString("yyyyMMddHHmmss");
            }

            // After the insert the content frame shows LocateFragment, and Back returns here.
            var locate = new LocateFragment();
            var locateFragBundle = new Bundle();
            locate.Arguments = locateFragBundle;
            FragmentTransaction trans = this.Activity.SupportFragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.content_frame, locate);
            trans.AddToBackStack(null);
            trans.Commit();
        }


        /// <summary>
        /// Runs as async void from OnCreate: a failed lookup is shown as a toast and leaves the
        /// stored values unchanged.
        /// </summary>
        private async void GetLocation()
        {
            try
            {
                // Without location permission the method returns silently and shows no toast.
                if (!await Helpers.PermissionUtils.CheckPermissions(Permission.Location))
                    return;

                var locator = CrossGeolocator.Current;
                // The accuracy is in meters.
                locator.DesiredAccuracy = 10;

                var position = await locator.GetPositionAsync();
                if (position == null)
                    return;

                var addresses = await locator.GetAddressesForPositionAsync(position, "YOUR_MAPS_API_KEY");
                if (addresses == null)
                    return;

                var address = addresses.FirstOrDefault();
                if (address == null)
                    return;

                // Each setting is written only when its value changed; coordinates are compared
                // and stored as their ToString text.
                if (Net.Helpers.Settings.UserLatitude != position.Latitude.ToString())
                {
                    Net.Helpers.Settings.UserLatitude = position.Latitude.ToString();
                }

                if (Net.Helpers.Settings.UserLongitude != position.Longitude.ToString())
                {
                    Net.Helpers.Settings.UserLongitude = position.Longitude.ToString();
                }

                if (Net.Helpers.Settings.UserSubLocality != address.SubLocality)
                {
                    Net.Helpers.Settings.UserSubLocality = address.SubLocality;
                }

                if (Net.Helpers.Settings.UserLocality != address.Locality)
                {
                    Net.Helpers.Settings.UserLocality = address.Locality;
                }

                if (Net.Helpers.Settings.UserCountry != address.CountryName)
                {
                    Net.Helpers.Settings.UserCountry = address.CountryName;
                }

            }
            catch (Exception)
            {
                // Only the exact value "en" gets the English toast; any other value, empty
                // included, gets the other text.
                if (Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Unable to get GPS Location", ToastLength.Long).Show();
                else
                    Toast.MakeText(Activity, "Tidak dapat mengesan lokasi GPS", ToastLength.Long).Show();
            }
        }

        public override void OnDestroyView()
        {
            // The view is disposed and the field cleared so a later view build starts with a fresh
            // reference.
            if (locPic != null)
            {
                locPic.TryDispose();
                locPic = null;
            }

            base.OnDestroyView();
        }

    }
}
