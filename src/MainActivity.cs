/*
 * Runs the startup splash screen and decides where the user goes next. OnCreate caches device
 * details in Settings, saves the current location, and re-registers a push token with tags on a
 * background thread. It then applies the saved locale and compares version tracking and the stored
 * next-sync time to pick a path. The first run does a full sync and shows the intro slider; later
 * runs go to home or login, with a daily sync and news check once the sync time has passed. All
 * SQLite access here opens short-lived connections on one database file under a shared static
 * lock.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using Android.Locations;
using Android.Util;
using Xamarin.Essentials;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Plugin.Permissions;
using Plugin.DeviceInfo;
using WindowsAzure.Messaging;
using Firebase.Iid;
using System.Collections.Generic;
using Firebase;
using WELVONOR.Helpers;
using SQLite;
using WELVONOR.Net.Services;
using System.IO;
using Plugin.VersionTracking;

namespace WELVONOR
{
    /// <summary>
    /// SingleTop means an intent arriving while this activity is already on top of the stack reuses
    /// that instance instead of creating a second splash screen.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/Icon", LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : BaseActivity
    {
        /// <summary>
        /// Request code passed to RequestPermissions; OnRequestPermissionsResult only reacts when
        /// the returned code matches this value.
        /// </summary>
        const int RequestLocationId = 0;
        /// <summary>
        /// OnCreate looks up the status text and progress bar by id, so this layout must contain
        /// both views.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.activity_splash_screen;

        /// <summary>
        /// Shows progress text such as "Retrieving data..." while the daily path is chosen.
        /// </summary>
        TextView startupStatus;

        /// <summary>
        /// Order matters: OnStart checks only index 0 (coarse), and OnRequestPermissionsResult
        /// reads grantResults[0], which answers for this first entry.
        /// </summary>
        readonly string[] PermissionsLocation =
        {
            Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation
        };

        /// <summary>
        /// Static, so every instance and every lock holder below opens the same database file in
        /// the app's personal folder.
        /// </summary>
        private static string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// Serialises the separate connections opened in CheckNews so reads and the read-flag
        /// update do not interleave across threads.
        /// </summary>
        private static object dbLock = new object();
        /// <summary>
        /// Holds the string returned by the most recent sync call; it stays "Start" until one of
        /// the sync wrappers completes.
        /// </summary>
        private string loadDataStatus = "Start";

        /// <summary>
        /// Latest fix from the geolocator; the location methods pass it to reverse geocoding before
        /// copying its coordinates into Settings.
        /// </summary>
        Plugin.Geolocator.Abstractions.Position savedPosition;

        /// <summary>
        /// Steps run in a fixed order: cache device info, start location and push registration in
        /// the background, apply locale, then choose first-run or daily startup. Both startup paths
        /// start another activity and finish this one.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both view lookups rely on the content view from LayoutResource already being in
            // place after base.OnCreate.
            startupStatus = FindViewById<TextView>(Resource.Id.main_startup_content);
            // Multiplying the spinner drawable by white tints the indeterminate progress bar to
            // suit the splash background.
            FindViewById<Android.Widget.ProgressBar>(Resource.Id.splashScreen_progressBar1).IndeterminateDrawable.SetColorFilter(Android.Graphics.Color.White, PorterDuff.Mode.Multiply);

            // An empty string means the value was never stored, so these identity fields are
            // filled once and then kept.
            if (Settings.DeviceId == string.Empty)
            {
                Settings.DeviceId = CrossDeviceInfo.Current.Id;
            }
            if (Settings.DeviceModel == string.Empty)
            {
                Settings.DeviceModel = CrossDeviceInfo.Current.Model;
            }
            if (Settings.DevicePlatform == string.Empty)
            {
                Settings.DevicePlatform = CrossDeviceInfo.Current.Platform.ToString();
            }
            // Unlike the fields above, OS and app versions are rewritten whenever they differ, so
            // an OS or app upgrade updates the stored value on the next launch.
            if (Settings.DevicePlatformVersion == string.Empty || Settings.DevicePlatformVersion != CrossDeviceInfo.Current.Version)
            {
                Settings.DevicePlatformVersion = CrossDeviceInfo.Current.Version;
            }
            if (Settings.AppVersion == string.Empty || Settings.AppVersion != CrossDeviceInfo.Current.AppVersion)
            {
                Settings.AppVersion = CrossDeviceInfo.Current.AppVersion;
            }

            // The continuation runs on the UI synchronization context. Coordinates are stored as
            // strings, so a latitude of 3.139 is saved as "3.139" using the current culture's
            // formatting.
            Geolocation.GetLocationAsync().ContinueWith(x =>
            {
                var location = x.Result;

                if (location != null)
                {
                    // Comparing before writing skips a store when the saved value already matches.
                    if (Settings.UserLatitude != location.Latitude.ToString())
                        Settings.UserLatitude = location.Latitude.ToString();
                    if (Settings.UserLongitude != location.Longitude.ToString())
                        Settings.UserLongitude = location.Longitude.ToString();
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

            // Runs on a thread-pool thread because the Firebase and hub calls below block. It only
            // runs for users whose saved email contains "@".
            Task.Run(delegate
            {
                //Get Current token
                if (Settings.UserEmail.Contains("@"))
                {
                    var messaging = FirebaseInstanceId.Instance;

                    // Deleting the instance id first makes GetToken return a fresh token, so the
                    // device registers with a new token on each qualifying launch.
                    messaging.DeleteInstanceId();

                    string FCM_token = messaging.GetToken("YOUR_FCM_SENDER_ID", "FCM");

                    NotificationHub hub = new NotificationHub("welvonor", "Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_LISTEN_ACCESS_KEY", this);

                    // Tags are built from whatever Settings hold when this task runs. The location
                    // continuation above may not have finished, so the coordinates can still be
                    // from an earlier launch.
                    List<string> tags = new List<string>();
                    tags.Add("Username:" + Settings.UserEmail);
                    tags.Add("Latitude:" + Settings.UserLatitude);
                    tags.Add("Longitude:" + Settings.UserLongitude);
                    tags.Add("AppVersion:" + Settings.AppVersion);
                    tags.Add("Device:" + Settings.DevicePlatform + "-" + Settings.DevicePlatformVersion);

                    LogClient.SendPushId(FCM_token, "", string.Join(";", tags.ToArray()));

                    // Registers the new token with the notification hub under the same tags, so
                    // pushes can target a user, a location or a version.
                    var registration = hub.Register(FCM_token, tags.ToArray());
                    string regID = registration.RegistrationId;
                }
            });

            string locale = Settings.LocaleLanguage;
            string language = locale.Split('-')[0];
            var resources = Resources;
            var configuration = resources.Configuration;

            // API 24+ needs a LocaleList on both the configuration and the process default. API
            // 17–23 uses SetLocale, and older versions set the Locale field directly.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                configuration.SetLocale(new Java.Util.Locale(Settings.LocaleLanguage));
                var localeList = new LocaleList(new Java.Util.Locale(Settings.LocaleLanguage));
                LocaleList.Default = localeList;
                configuration.Locales = localeList;
                CreateConfigurationContext(configuration);
            }
            else if ((int)Build.VERSION.SdkInt >= 17)
            {
                configuration.SetLocale(new Java.Util.Locale(Settings.LocaleLanguage));
                CreateConfigurationContext(configuration);
            }
            else
            {
                configuration.Locale = new Java.Util.Locale(Settings.LocaleLanguage);
                resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            }
            // Runs after every branch, so this activity's resources pick up the new locale
            // whichever API path was taken.
            resources.UpdateConfiguration(configuration, resources.DisplayMetrics);

            // Track must run before IsFirstLaunchEver is read, because that flag comes from the
            // tracking state it records.
            Plugin.VersionTracking.CrossVersionTracking.Current.Track();

            // First launch ever: StartupFlag is cleared and the next sync is set to 06:00
            // tomorrow. If launched at 22:15, LastSync becomes 06:00 of the following day, 7h45m
            // later.
            if (Plugin.VersionTracking.CrossVersionTracking.Current.IsFirstLaunchEver)
            {
                Settings.StartupFlag = false;
                var today = System.DateTime.Now;
                var tomorrow = today.AddDays(1);
                var nextSync = new System.DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 6, 0, 0);
                Settings.LastSync = nextSync.Ticks;
                FirstStart();
            }
            else
            {
                // A set StartupFlag forces the same full first-run sync and intro, even though
                // this is not the first launch.
                if (Settings.StartupFlag == true)
                {
                    var today = System.DateTime.Now;
                    var tomorrow = today.AddDays(1);
                    var nextSync = new System.DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 6, 0, 0);
                    Settings.LastSync = nextSync.Ticks;
                    FirstStart();
                }
                else
                {
                    // LastSync holds the next due time in ticks. Once now passes it, the due time
                    // moves to 06:00 tomorrow and the daily sync runs (type 1). Before that, only
                    // routing happens (type 0).
                    if (System.DateTime.Now.Ticks > Settings.LastSync)
                    {
                        var today = System.DateTime.Now;
                        var tomorrow = today.AddDays(1);
                        var nextSync = new System.DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, 6, 0, 0);
                        Settings.LastSync = nextSync.Ticks;
                        startupStatus.Text = "Retrieving data...";
                        DailyStart(1);
                    }
                    else
                    {
                        startupStatus.Text = "Retrieving data...";
                        DailyStart(0);
                    }
                }
            }
        }

        /// <summary>
        /// Type 1 also starts the daily data sync and the news check; any other value only routes.
        /// Routing sends a user with a long, unexpired token to HomeActivity and everyone else to
        /// LoginActivity. ClearTop, NewTask and Finish keep the splash out of the back stack.
        /// </summary>
        private async void DailyStart(int type)
        {
            if (type == 1)
            {
                // The returned task is not awaited, so routing below continues while the daily
                // sync is still running.
                GetDailyDataFromAzure();
                CheckNews();
            }

            // Any token of 20 characters or fewer, including an empty one, is treated as no
            // session and goes to login.
            if (Settings.UserToken.Length > 20)
            {
                if (!TokenUtils.IsTokenExpired(Settings.UserToken))
                {
                    Intent mainActivity = new Intent(this, typeof(HomeActivity));
                    mainActivity.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    StartActivity(mainActivity);
                    Finish();
                }
                else
                {
                    Intent loginActivity = new Intent(this, typeof(LoginActivity));
                    loginActivity.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                    StartActivity(loginActivity);
                    Finish();
                }
            }
            else
            {
                Intent loginActivity = new Intent(this, typeof(LoginActivity));
                loginActivity.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                StartActivity(loginActivity);
                Finish();
            }
        }

        /// <summary>
        /// The full sync is awaited before anything else, so the intro only opens once data has
        /// loaded. The daily alarm is scheduled after LoadingIntro calls Finish; the method keeps
        /// running on this instance.
        /// </summary>
        private async void FirstStart()
        {
            await GetDataFromAzure();
            StartNotification();   
            LoadingIntro();

            //Start Notification Daily
            Intent newsIntent = new Intent(this, typeof(NewsReceiver));
            // Request code 0 with UpdateCurrent makes repeated first starts reuse and refresh the
            // same broadcast, instead of adding a second alarm target.
            PendingIntent recurringReminder = PendingIntent.GetBroadcast(this, 0, newsIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            AlarmManager alarms = this.GetSystemService(Android.Content.Context.AlarmService).JavaCast<AlarmManager>();
            // RtcWakeup wakes the device at wall-clock time. The alarm first fires at the time
            // BootReceiver.FirstReminder returns, then repeats every day via NewsReceiver.
            alarms.SetRepeating(AlarmType.RtcWakeup, BootReceiver.FirstReminder(), AlarmManager.IntervalDay, recurringReminder);
            PendingIntent.GetBroadcast(this, 0, newsIntent, PendingIntentFlags.Immutable);
        }

        /// <summary>
        /// Opens the intro slider as a new task with ClearTop and finishes the splash, so back does
        /// not return here.
        /// </summary>
        private void LoadingIntro()
        {
            Intent mainActivity = new Intent(this, typeof(IntroSlider));
            mainActivity.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
            this.StartActivity(mainActivity);
            this.Finish();
        }

        /// <summary>
        /// Posts a welcome notification that includes the current app version. From Android O on, a
        /// notification must name a channel, so the channel is created before posting. Earlier
        /// versions skip channels entirely. Notification id 1 is shared with the news notification,
        /// so whichever is posted later replaces the other.
        /// </summary>
        private async void StartNotification()
        {
            await Task.Run(() =>
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var notification = new Notification.Builder(this).SetAutoCancel(true)
                                                                      .SetContentTitle("Welcome to SoldaTix Official")
                                                                      .SetContentText("Thank you.")
                                                                      .SetSmallIcon(Resource.Drawable.ic_notif)
                                                                      .SetChannelId("com.proton.welvonor.sales");

                    var bigTextStyle = new Notification.BigTextStyle();
                    string Hello = "You are running SoldaTix Official version " + CrossVersionTracking.Current.CurrentVersion;
                    bigTextStyle.BigText(Hello);
                    bigTextStyle.SetSummaryText("Welcome to SoldaTix Official");

                    notification.SetStyle(bigTextStyle);

                    var builtNotification = notification.Build();

                    // Get the notification manager:
                    var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;

                    // Publish the notification:
                    const string channelId = "com.proton.welvonor.sales";
                    const string channelName = "Sales";
                    var importance = NotificationImportance.High;

                    var channel = new NotificationChannel(channelId, channelName, importance);
                    channel.EnableVibration(true);
                    channel.LockscreenVisibility = NotificationVisibility.Public;

                    // Creating a channel whose id already exists does not add a duplicate, so
                    // calling this on every first start is harmless.
                    notificationManager.CreateNotificationChannel(channel);
                    notificationManager.Notify(1, builtNotification);
                }
                else
                {
                    var notification = new Notification.Builder(this).SetAutoCancel(true)
                                                                      .SetContentTitle("Welcome to SoldaTix Official")
                                                                      .SetContentText("Thank you.")
                                                                      .SetSmallIcon(Resource.Drawable.ic_notif);

                    var bigTextStyle = new Notification.BigTextStyle();
                    string Hello = "You are running SoldaTix Official version " + CrossVersionTracking.Current.CurrentVersion;
                    bigTextStyle.BigText(Hello);
                    bigTextStyle.SetSummaryText("Welcome to SoldaTix Official");

                    notification.SetStyle(bigTextStyle);

                    var builtNotification = notification.Build();

                    // Get the notification manager:
                    var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;

                    // Publish the notification:
                    notificationManager.Notify(1, builtNotification);
                }

            });
        }

        /// <summary>
        /// Full sync; its result string is stored in loadDataStatus.
        /// </summary>
        private async Task GetDataFromAzure()
        {
            loadDataStatus = await SoldaTixDataManager.DefaultManager.SyncAsync();
        }

        /// <summary>
        /// Daily sync used by DailyStart type 1; its result string is stored in loadDataStatus.
        /// </summary>
        private async Task GetDailyDataFromAzure()
        {
            loadDataStatus = await SoldaTixDataManager.DefaultManager.DailySyncAsync();
        }

        /// <summary>
        /// Hourly sync with the same result handling.
        /// </summary>
        private async Task GetHourlyDataFromAzure()
        {
            loadDataStatus = await SoldaTixDataManager.DefaultManager.HourlySyncAsync();
        }

        /// <summary>
        /// Uses the last known fix rather than a fresh one, and returns quietly when permission is
        /// missing or no fix is cached. Coordinates and the first reverse-geocoded address's
        /// sub-locality, locality and country are written to Settings only where they differ.
        /// </summary>
        private async void GetLocation()
        {
            try
            {
                if (!await PermissionUtils.CheckPermissions(Plugin.Permissions.Abstractions.Permission.Location))
                {
                    return;
                }
                else
                {
                    var locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 10;
                    var position = await locator.GetLastKnownLocationAsync();

                    if (position == null)
                        return;

                    savedPosition = position;

                    var addresses = await locator.GetAddressesForPositionAsync(savedPosition, "YOUR_BING_MAPS_KEY");
                    if (addresses != null)
                    {
                        var p = addresses.FirstOrDefault();

                        if (Settings.UserLatitude != savedPosition.Latitude.ToString())
                            Settings.UserLatitude = savedPosition.Latitude.ToString();
                        if (Settings.UserLongitude != savedPosition.Longitude.ToString())
                            Settings.UserLongitude = savedPosition.Longitude.ToString();
                        if (Settings.UserSubLocality != p.SubLocality)
                            Settings.UserSubLocality = p.SubLocality;
                        if (Settings.UserLocality != p.Locality)
                            Settings.UserLocality = p.Locality;
                        if (Settings.UserCountry != p.CountryName)
                            Settings.UserCountry = p.CountryName;
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Below API 23, location permissions are granted at install time, so the fix is fetched
        /// directly. Newer versions go through the runtime permission check.
        /// </summary>
        async Task TryGetLocationAsync()
        {
            if ((int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                await GetLocationAsync();
                return;
            }

            await GetLocationPermissionAsync();
        }

        /// <summary>
        /// Shows a status toast in English when the locale is "en" and in Malay otherwise. It then
        /// waits up to 5 seconds for a fresh fix, reverse-geocodes it and updates Settings. Any
        /// exception in that block ends in a "unable to get GPS" toast instead of propagating.
        /// </summary>
        async Task GetLocationAsync()
        {
            if (Settings.LocaleLanguage == "en")
                Toast.MakeText(this, "Getting Location...", ToastLength.Short).Show();
            else
                Toast.MakeText(this, "Mengesan Lokasi...", ToastLength.Short).Show();
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 10;

                var position = await locator.GetPositionAsync(TimeSpan.FromSeconds(5), null, false);

                Toast.MakeText(this, string.Format("Lat: {0}  Long: {1}", position.Latitude, position.Longitude), ToastLength.Short).Show();
                if (position != null)
                {
                    savedPosition = position;

                    var addresses = await locator.GetAddressesForPositionAsync(savedPosition, "YOUR_BING_MAPS_KEY");
                    if (addresses != null)
                    {
                        var p = addresses.FirstOrDefault();

                        if (Settings.UserLatitude != savedPosition.Latitude.ToString())
                            Settings.UserLatitude = savedPosition.Latitude.ToString();
                        if (Settings.UserLongitude != savedPosition.Longitude.ToString())
                            Settings.UserLongitude = savedPosition.Longitude.ToString();
                        if (Settings.UserSubLocality != p.SubLocality)
                            Settings.UserSubLocality = p.SubLocality;
                        if (Settings.UserLocality != p.Locality)
                            Settings.UserLocality = p.Locality;
                        if (Settings.UserCountry != p.CountryName)
                            Settings.UserCountry = p.CountryName;
                    }
                }
            }
            catch (Exception)
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Unable to get GPS Location", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Tidak dapat mengesan lokasi GPS", ToastLength.Long).Show();
            }
        }

        async Task GetLocationPermissionAsync()
        {
            // With fine location already granted, the fix is fetched at once and no request dialog
            // appears.
            if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
                {
                    await GetLocationAsync();
                    return;
                }

            // When Android says a rationale should be shown, this only displays the explanation
            // toast and returns without asking again. The user must trigger the flow another time.
            if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Location access is required to access SoldaTix.", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Lokasi diperlukan untuk mengakses SoldaTix.", ToastLength.Long).Show();
                return;
            }

            // Asks for both permissions; the answer arrives asynchronously in
            // OnRequestPermissionsResult with RequestLocationId.
            RequestPermissions(PermissionsLocation, RequestLocationId);

        }

        /// <summary>
        /// Only RequestLocationId is handled, and other request codes are ignored. The first grant
        /// result, for coarse location, decides whether a location fetch follows.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode,
           string[] permissions, Android.Content.PM.Permission[] grantResults)
        {

            switch (requestCode)
            {
                case RequestLocationId:
                    {
                        if (grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            Toast.MakeText(this, "Location permission is available, getting lat/long.", ToastLength.Long).Show();

                            await GetLocationAsync();
                        }
                        else
                        {
                            Toast.MakeText(this, "Location permission is denied.", ToastLength.Long).Show();
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Same flow as GetLocationPermissionAsync, but the checks go through the AndroidX
        /// ContextCompat and ActivityCompat helpers.
        /// </summary>
        async Task GetLocationCompatAsync()
        {
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted)
            {
                await GetLocationAsync();
                return;
            }

            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessFineLocation))
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(this, "Location access is required to access SoldaTix.", ToastLength.Long).Show();
                else
                    Toast.MakeText(this, "Lokasi diperlukan untuk mengakses SoldaTix.", ToastLength.Long).Show();
                return;
            }

            RequestPermissions(PermissionsLocation, RequestLocationId);
        }

        /// <summary>
        /// Runs each time the activity becomes visible. If coarse location is not granted, both
        /// location permissions are requested, and the answer comes back through
        /// OnRequestPermissionsResult.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (ContextCompat.CheckSelfPermission(this, PermissionsLocation[0]) != Android.Content.PM.Permission.Granted)
            {
                // Need to request Location permission
                ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation }, RequestLocationId);
            }
        }

        /// <summary>
        /// Finds the highest promotion and news ItemId held locally and passes both to the news
        /// sync. It then picks the oldest unread, undeleted news row, posts it as a notification
        /// and marks it read. Each database step opens its own connection under dbLock.
        /// </summary>
        private void CheckNews()
        {
            int lastPromo;
            int lastNew;

            lock (dbLock)
            {
                using (var conn = new SQLiteConnection(dbPath, true))
                {
                    var promotions = conn.Table<Promotion>().ToList();
                    var news = conn.Table<New>().ToList();
                    // An empty table counts as last id 0, so the sync fetches every row.
                    lastPromo = promotions.Select(x => x.ItemId).DefaultIfEmpty(0).Max();
                    lastNew = news.Select(x => x.ItemId).DefaultIfEmpty(0).Max();
                }
            }

            // The sync runs in the background without being awaited. The unread query below reads
            // whatever rows the table holds at that moment.
            Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.NewsSyncAsync(lastPromo, lastNew);
            });

            int totalRow = 0;

            New newNotif = new New();
            lock (dbLock)
            {
                using (var conn = new SQLiteConnection(dbPath, true))
                {
                    // The count and the oldest row use the same filter, so a positive count means
                    // the ordered query also found a row.
                    totalRow = conn.Table<New>().Where(x => x.Deleted == false && x.IsRead == 0).Count();
                    newNotif = conn.Table<New>().Where(x => x.Deleted == false && x.IsRead == 0).OrderBy(s => s.CreatedAt).FirstOrDefault();

                }
            }

            // Only one item is announced per check; after it is marked read, the next check shows
            // the next oldest. With three unread items, the oldest is shown and two remain.
            if (totalRow > 0)
            {
                StartNotification(newNotif.Title, newNotif.Description);

                try
                {
                    lock (dbLock)
                    {
                        using (var conn = new SQLiteConnection(dbPath, true))
                        {
                            // The row is matched by its Id through a bound parameter, so only the
                            // announced item is flagged.
                            conn.Execute("UPDATE New set IsRead = 1 where Id=?", newNotif.Id);
                            conn.Close();
                        }
                    }
                }
                catch (SQLiteException e2)
                {
                    throw e2;
                }
            }

        }

        /// <summary>
        /// Same channel and posting logic as the welcome notification, but with caller-supplied
        /// title and text. Because it also posts with id 1, a newer call replaces the one already
        /// shown.
        /// </summary>
        private async void StartNotification(string title, string message)
        {
            await Task.Run(() =>
            {
                if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    var notification = new Notification.Builder(this).SetAutoCancel(true)
                                                                      .SetContentTitle(title)
                                                                      .SetContentText(message)
                                                                      .SetSmallIcon(Resource.Drawable.ic_notif)
                                                                      .SetChannelId("com.proton.welvonor.sales");

                    var bigTextStyle = new Notification.BigTextStyle();
                    bigTextStyle.SetSummaryText(title);
                    bigTextStyle.BigText(message);

                    notification.SetStyle(bigTextStyle);

                    var builtNotification = notification.Build();

                    // Get the notification manager:
                    var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;

                    // Publish the notification:
                    const string channelId = "com.proton.welvonor.sales";
                    const string channelName = "Sales";
                    var importance = NotificationImportance.High;

                    var channel = new NotificationChannel(channelId, channelName, importance);
                    channel.EnableVibration(true);
                    channel.LockscreenVisibility = NotificationVisibility.Public;

                    notificationManager.CreateNotificationChannel(channel);
                    notificationManager.Notify(1, builtNotification);
                }
                else
                {
                    var notification = new Notification.Builder(this).SetAutoCancel(true)
                                                                      .SetContentTitle(title)
                                                                      .SetContentText(message)
                                                                      .SetSmallIcon(Resource.Drawable.ic_notif);

                    var bigTextStyle = new Notification.BigTextStyle();
                    bigTextStyle.SetSummaryText(title);
                    bigTextStyle.BigText(message);

                    notification.SetStyle(bigTextStyle);

                    var builtNotification = notification.Build();

                    // Get the notification manager:
                    var notificationManager = GetSystemService(Android.Content.Context.NotificationService) as NotificationManager;

                    // Publish the notification:
                    notificationManager.Notify(1, builtNotification);
                }

            });
        }

    }
}
