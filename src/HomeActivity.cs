/*
 * Hosts the app's main screen: a navigation drawer whose menu entries swap fragments into one
 * content frame, plus a toolbar whose back buttons rebuild the stack. OnCreate applies the saved
 * locale, sets up image loading, reads any push-notification extras, and fills the drawer header
 * from Settings and the local SQLite database. Drawer items, header buttons and the profile image
 * all route through ListItemClicked, which maps a position number to a fragment and pushes every
 * position above zero onto the back stack. OnBackPressed and OnOptionsItemSelected read that stack
 * to decide between closing the drawer, deferring to the fragment, popping, or opening the drawer.
 */
using Android.OS;
using AndroidX.AppCompat.App;
using Google.Android.Material.Navigation;
using AndroidX.AppCompat.Widget;
using System;
using Android.App;
using Android.Widget;
using Android.Content.PM;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Core.View;
using Android.Views;
using Android.Content;
using AndroidX.Fragment.App;
using WELVONOR.Net.Helpers;
using WELVONOR.Fragments;

using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Java.IO;
using Android.Locations;
using WELVONOR.Services;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using Com.Nex3z.Notificationbadge;
using System.Linq;
using SQLite;
using WELVONOR.Net.Models;
using FFImageLoading.Transformations;
using FFImageLoading;
using System.Net.Http;
using WELVONOR.Net.Services;

namespace WELVONOR
{
    // Label can be set per Activity to override Application-level Label value
    // Icon can be set per Activity to override Application-level Icon value
    [Activity(Label = "", Icon = "@drawable/Icon", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Locale, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity, IBackButtonListener
    {
        /// <summary>
        /// Built in OnCreate with layout params chosen by display rotation.
        /// </summary>
        RelativeLayout orientationLayout;
        private RelativeLayout.LayoutParams _layoutParamsPortrait;
        private RelativeLayout.LayoutParams _layoutParamsLandscape;
        private DrawerLayout drawerLayout;
        private ActionBarDrawerToggle drawerToggle;
        private NavigationView navigationView;
        /// <summary>
        /// The drawer entry checked last, kept so the next selection can uncheck it.
        /// </summary>
        private IMenuItem previousItem;
        private bool shouldClose;

        protected override int LayoutResource => Resource.Layout.Home;
        public TextView cartnumber;
        private ImageView imgBack;
        private ImageView imgNotification;
        private TextView txtNotification, txtSettingAbout;
        Android.Content.Intent intent;
        /// <summary>
        /// Path to the local SQLite file in the app's personal folder, read for the unread-news
        /// badge.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        /// <summary>
        /// Position last opened through ListItemClicked; -1 until the first call, which the
        /// empty-back-stack branch there sets to 0.
        /// </summary>
        private int oldPosition = -1;
        /// <summary>
        /// Fragment created by the last ListItemClicked call, compared with the frame's current
        /// fragment to skip reopening the same screen.
        /// </summary>
        private Fragment oldFragment;
        /// <summary>
        /// Static, so every instance of this activity serialises its database reads on the same
        /// lock.
        /// </summary>
        static readonly object dbLock = new object();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Home);

            Settings.LocaleLanguage.Split('-');
            var resources = Resources;
            var configuration = resources.Configuration;
            var locale = new Java.Util.Locale(Settings.LocaleLanguage);

            imgBack = FindViewById<ImageView>(Resource.Id.imgBack);

            bool chatnotification = false;
            string title = string.Empty;
            string message = string.Empty;

            // Extras are present when the activity is launched from a push notification; each key
            // is logged, and body and title are kept for the dialog below.
            if (Intent.Extras != null)
            {
                foreach (var key in Intent.Extras.KeySet())
                {

                    if (key != null)
                    {
                        var value = Intent.Extras.GetString(key);
                        Android.Util.Log.Debug("MainActivity", "Key: {0} Value: {1}", key, value);
                    }
                    if (key == "body")
                    {
                        message = Intent.Extras.GetString(key);
                    }
                    if (key == "title")
                    {
                        title = Intent.Extras.GetString(key);

                    }

                    // Only a PushID extra equal to "100" sets the flag, so other notifications are
                    // logged but show no dialog.
                    if (key == "PushID")
                    {
                        if (Intent.Extras.GetString(key) == "100")
                        {
                            chatnotification = true;
                        }
                    }

                }

            }

            // Shows the notification's title and body in a dialog with one OK button; if the
            // extras lacked them, both stay empty strings.
            if (chatnotification)
            {

                AlertDialog.Builder alertDialog = new AlertDialog.Builder(this,Resource.Style.AlertDialogCustom);
                alertDialog.SetMessage(message);
                alertDialog.SetTitle(title);
                alertDialog.SetNeutralButton("OK", delegate
                {
                    alertDialog.Dispose();
                });
                alertDialog.Create().Show();
            }

            // API 24 and later take a LocaleList, which is also made the process default; 17 to 23
            // use SetLocale; older versions assign the Locale field directly.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                configuration.SetLocale(locale);
                LocaleList localeList = new LocaleList(locale);
                LocaleList.Default = localeList;
                configuration.Locales = localeList;

                this.CreateConfigurationContext(configuration);
            }
            else if ((int)Build.VERSION.SdkInt >= 17)
            {
                configuration.SetLocale(locale);
                this.CreateConfigurationContext(configuration);
            }
            else
            {
                configuration.Locale = locale;
                resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            }
            // Pushes the updated configuration into this activity's Resources, so later string
            // lookups use Settings.LocaleLanguage.
            resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            // Every image FFImageLoading fetches from here on, including the avatar below, goes
            // through an HttpClient built on CustomHttpClient.
            HttpMessageHandler handler = new CustomHttpClient();
            ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration { HttpClient = new HttpClient(handler) });
            orientationLayout = new RelativeLayout(this);
            var _layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            orientationLayout.LayoutParameters = _layoutParams;
            // Rotation 0 or 180 gets the portrait params and 90 or 270 the landscape ones; both
            // fill the width and wrap the height.
            var orientation = this.WindowManager.DefaultDisplay.Rotation;
            if (orientation == SurfaceOrientation.Rotation0 || orientation == SurfaceOrientation.Rotation180)
            {
                _layoutParamsPortrait = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                orientationLayout.LayoutParameters = _layoutParamsPortrait;
            }
            else if (orientation == SurfaceOrientation.Rotation90 || orientation == SurfaceOrientation.Rotation270)
            {
                _layoutParamsLandscape = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);
                orientationLayout.LayoutParameters = _layoutParamsLandscape;
            }



            var toolBar = FindViewById<Toolbar>(Resource.Id.toolbarx);
            if (toolBar != null)
            {
                SetSupportActionBar(toolBar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }

            // Each back button in this toolbar clears the whole back stack and pushes a fresh copy
            // of one fixed screen: HomeMain, CustomerDetailsForm1 or SITestdrive.
            var offers_toolBar = FindViewById<Toolbar>(Resource.Id.offers_toolbar);
            if (offers_toolBar != null)
            {
                offers_toolBar.FindViewById<ImageButton>(Resource.Id.imgBack_offers).Click += (sender, e) =>
                {
                    // Popping with a null name and the inclusive flag removes every entry, so the
                    // new fragment becomes the only entry on the stack.
                    SupportFragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
                    FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                    HomeMain home = new HomeMain();
                    transaction.Replace(Resource.Id.frame_layout, home);
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                    // Sets the ic_menu17 indicator, the same one ListItemClicked sets whenever it
                    // pushes a screen onto the back stack.
                    SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu17);
                };

                    offers_toolBar.FindViewById<ImageButton>(Resource.Id.imgBack_cda).Click += (sender, e) =>
                    {

                        SupportFragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
                        FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                        CustomerDetailsForm1 form = new CustomerDetailsForm1();
                        transaction.Replace(Resource.Id.frame_layout, form);
                        transaction.AddToBackStack(null);
                        transaction.Commit();
                        SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu17);
                    };

                offers_toolBar.FindViewById<ImageButton>(Resource.Id.imgBack_si).Click += (sender, e) =>
                {

                    SupportFragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
                    FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
                    SITestdrive testDrive = new SITestdrive();

                    transaction.Replace(Resource.Id.frame_layout, testDrive);
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                    SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu17);
                };
            }


            Helpers.AddtoCartHelper.GetAddtoCartCount();


            // The toggle is registered as the drawer's listener so it follows drawer open and
            // close events.
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, 0, 0);
            drawerLayout.SetDrawerListener(drawerToggle);

            // ic_menu47 is the indicator shown at the root; OnOptionsItemSelected sets it again
            // before opening the drawer.
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu47);

            navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
            if (navigationView != null)
            {
                // Header view 0 holds the name, email, avatar, edit button and badge, all filled
                // from Settings and the database.
                var headerView = navigationView.GetHeaderView(0);

                var userName = headerView.FindViewById<TextView>(Resource.Id.TxtName);
                var userEmail = headerView.FindViewById<TextView>(Resource.Id.userEmail);



                userName.Text = Settings.UserName;
                userEmail.Text = Settings.UserEmail;

                var userImage = headerView.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.avasterUser);
                // The avatar is requested only when its stored name is longer than five
                // characters, retried up to 3 times 200 ms apart, downsampled to 300x300 and
                // cropped to a circle.
                if (Settings.UserAvatar.Length > 5)
                {
                    var task = ImageService.Instance.LoadUrl("https://profiles.example/api/profileimage?blobName=" + Settings.UserAvatar)
                 .Retry(3, 200)
                 .DownSample(300, 300)
                 .Transform(new CircleTransformation());
                    task.Into(userImage);
                }
                // Tapping the avatar needs internet; then a token longer than 20 characters that
                // has not expired opens Profile (position 999), and any other token sends the user
                // to LoginActivity and finishes this activity.
                userImage.Click += delegate
               {
                   if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                   {
                       // The message language follows the stored locale: "en" gets English, and
                       // any other value gets the alternate-language text.
                       if (Settings.LocaleLanguage == "en") Toast.MakeText(this, "Please check your internet connection..", ToastLength.Short).Show();
                       else Toast.MakeText(this, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                   }
                   else
                   {
                       if (Settings.UserToken.Length > 20)
                       {
                           if (!TokenUtils.IsTokenExpired(Settings.UserToken))
                           {
                               ListItemClicked(999);
                               drawerLayout.CloseDrawers();
                           }
                           else
                           {
                               var loginIntent = new Android.Content.Intent(this, typeof(LoginActivity));
                               // ClearTop with NewTask removes activities above LoginActivity so
                               // it is not stacked over this screen.
                               loginIntent.AddFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                               this.StartActivity(loginIntent);
                               this.Finish();
                           }
                       }
                       else
                       {
                           var intent = new Android.Content.Intent(this, typeof(LoginActivity));
                           intent.AddFlags(Android.Content.ActivityFlags.ClearTop | ActivityFlags.NewTask);
                           this.StartActivity(intent);
                           this.Finish();
                       }
                   }
               };

                var editProfile = headerView.FindViewById<ImageButton>(Resource.Id.ButtonEditProfile);
                // The edit button opens NewsFragment via position 888 and then closes the drawer.
                editProfile.Click += delegate
                {
                    ListItemClicked(888);

                    drawerLayout.CloseDrawers();

                };


                var cart = headerView.FindViewById<FrameLayout>(Resource.Id.cart);
                NotificationBadge mBadge = (NotificationBadge)headerView.FindViewById(Resource.Id.badge);
                var unreadCount = 0;


                // Counts unread news under dbLock on a fresh connection that the using declaration
                // closes when the block ends.
                lock (dbLock)
                {
                    using var conn = new SQLiteConnection(this.dbPath);
                    {
                        var news = conn.Table<New>().ToList();

                        // A row counts when IsRead is below 2 and it is not deleted; rows with
                        // IsRead 0, 1 and 2, none deleted, give a badge of 2.
                        unreadCount = news.Where(x => x.IsRead < 2 && x.Deleted == false).Count();
                    }
                }
                // Both branches set the badge; a count of zero is passed as an explicit 0.
                if (unreadCount > 0)
                {
                    mBadge.SetNumber(unreadCount);
                }
                else
                {
                    mBadge.SetNumber(0);
                }

            }

            // Unchecks the earlier item, checks the tapped one, maps its menu id to a
            // ListItemClicked position, and closes the drawer afterwards.
            navigationView.NavigationItemSelected += (sender, e) =>
             {
                 if (previousItem != null)
                     previousItem.SetChecked(false);

                 navigationView.SetCheckedItem(e.MenuItem.ItemId);

                 previousItem = e.MenuItem;

                 switch (e.MenuItem.ItemId)
                 {
                     case Resource.Id.homeItem:
                         ListItemClicked(0);
                         break;
                     case Resource.Id.promoItem:
                         ListItemClicked(1);
                         break;
                     case Resource.Id.callItem:
                         ListItemClicked(2);
                         break;
                     case Resource.Id.serviceItem:
                         ListItemClicked(3);
                         break;
                     case Resource.Id.contactItem:
                         ListItemClicked(4);
                         break;
                     case Resource.Id.modelItem:
                         ListItemClicked(5);
                         break;
                     case Resource.Id.shopItem:
                         ListItemClicked(6);
                         break;
                     case Resource.Id.loanItem:
                         ListItemClicked(7);
                         break;
                     case Resource.Id.feedItem:
                         ListItemClicked(8);
                         break;

                     // My Car needs the same valid-token test as the avatar; on failure
                     // LoginActivity starts but this activity is not finished.
                     case Resource.Id.myCarItem:
                         if (Settings.UserToken.Length > 20)
                         {
                             if (!TokenUtils.IsTokenExpired(Settings.UserToken))
                             {
                                 ListItemClicked(9);
                             }
                             else
                             {
                                 intent = new Android.Content.Intent(this, typeof(LoginActivity));
                                 intent.AddFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                                 this.StartActivity(intent);
                             }
                         }
                         else
                         {
                             intent = new Android.Content.Intent(this, typeof(LoginActivity));
                             intent.AddFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                             this.StartActivity(intent);
                         }

                         break;

                     case Resource.Id.partcatalogueItem:
                         ListItemClicked(10);
                         break;

                     case Resource.Id.favoriteItem:
                         ListItemClicked(11);
                         break;

                     case Resource.Id.packageItem:
                         ListItemClicked(12);
                         break;
                     case Resource.Id.safetyvideoItem:
                         ListItemClicked(13);
                         break;
                     case Resource.Id.aboutItem:
                         ListItemClicked(14);
                         break;


                     // Logout blanks the stored user fields, resets latitude and longitude to
                     // fixed defaults, deletes all MyCarList and MyServiceList rows, then finishes
                     // and starts LoginActivity.
                     case Resource.Id.logoutItem:
                         Settings.UserToken = string.Empty;
                         Settings.UserAvatar = string.Empty;
                         Settings.UserEmail = string.Empty;
                         Settings.UserLatitude = "3.04254";
                         Settings.UserLocality = string.Empty;
                         Settings.UserLongitude = "101.56019";
                         Settings.UserName = string.Empty;
                         Settings.UserPhone = string.Empty;
                         Settings.UsericNo = string.Empty;
                         Settings.UserSubLocality = string.Empty;

                         using (var db = new SQLiteConnection(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db")))
                         {
                            db.Query<MyCarList>("Delete from MyCarList");
                            db.Query<MyServiceList>("Delete from MyServiceList");
                            db.Dispose();
                            db.Close();
                        }


                        this.Finish();
                         StartActivity(typeof(LoginActivity));
                         intent = new Android.Content.Intent(this, typeof(LoginActivity));
                         intent.AddFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                         this.StartActivity(intent);
                         break;

                 }

                 drawerLayout.CloseDrawers();
             };


            // Home is shown only on a fresh start; with saved state the fragment manager brings
            // back the earlier fragments itself.
            if (savedInstanceState == null)
            {
                navigationView.SetCheckedItem(Resource.Id.homeItem);
                ListItemClicked(0);
            }
        }

        /// <summary>
        /// Back first closes an open drawer, then lets certain fragments handle it, and otherwise
        /// falls to the default back behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            if (drawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                drawerLayout.CloseDrawer(GravityCompat.Start);
                return;
            }

            // For a ServiceTab the back handler is looked for on the fragment in its own child
            // frame, falling back to the ServiceTab itself if that frame is empty.
            Fragment currentFragment = SupportFragmentManager.FindFragmentById(Resource.Id.frame_layout);
            if (currentFragment is ServiceTab)
                currentFragment = currentFragment.ChildFragmentManager.FindFragmentById(Resource.Id.service_frame_layout) ?? currentFragment;
            IBackButtonListener backListener = currentFragment as IBackButtonListener;
            // Fragments whose ToString contains ServiceExp or ServiceOld and that implement
            // IBackButtonListener take over back completely, so the default handling never runs.
            if ((currentFragment.ToString().Contains("ServiceExp") ||
              currentFragment.ToString().Contains("ServiceOld")) &&
              backListener != null)
            {
                backListener.OnBackPressed();
                return;
            }

            // Matches exact type names, so a subclass of these fragments does not take this
            // branch.
            if ((currentFragment.GetType().ToString().Equals("WELVONOR.Fragments.SITestdrive") ||
               currentFragment.GetType().ToString().Equals("WELVONOR.Fragments.CustomerDetailsForm1") ||
               currentFragment.GetType().ToString().Equals("WELVONOR.Fragments.Contest")) &&
               backListener != null)
            {
                backListener.OnBackPressed();
                return;
            }

            // HomeMain's handler runs and the whole stack is cleared, yet control still reaches
            // base.OnBackPressed below.
            if (currentFragment.GetType().ToString().Equals("WELVONOR.Fragments.HomeMain") &&
               backListener != null)
            {
                backListener.OnBackPressed();
                SupportFragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);
            }
            base.OnBackPressed();



        }

        /// <summary>
        /// Turns a position into a fragment and shows it in frame_layout; positions 0 to 14 match
        /// drawer items, 888 and 999 the header buttons, and 21 and 22 are only reachable from
        /// callers outside this class.
        /// </summary>
        private void ListItemClicked(int position)
        {
            var networkAccess = Connectivity.NetworkAccess;


            // With an empty back stack the last position is treated as home (0), so the duplicate
            // check below is skipped.
            if (this.SupportFragmentManager.BackStackEntryCount < 1)
            {
                this.oldPosition = 0;
            }


            if (this.SupportFragmentManager.BackStackEntryCount > 0)
            {
                // Repeats are skipped: tapping Promo (1) twice pushes it once, since the second
                // call finds position 1 and the current fragment still equal to oldFragment.
                if (position == this.oldPosition && SupportFragmentManager.FindFragmentById(Resource.Id.frame_layout) == this.oldFragment)
                    return;
            }


            Fragment fragment = null;
            switch (position)
            {
                case 0:
                    fragment = HomeMain.NewInstance();
                    break;

                // Most cases log the screen name through LogClient, but only when the device
                // reports internet access.
                case 1:
                    fragment = PromoTab.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Promotion");
                    break;

                case 2:
                    fragment = new Help();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Assistance");
                    break;

                case 3:
                    fragment = ServiceTab.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Service");
                    break;
                case 4:
                    fragment = MapsFragment.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Location");
                    break;
                case 5:
                    fragment = ModelTab.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Models");
                    break;
                // Shop opens no fragment; it shows a warning dialog and returns before
                // oldPosition, oldFragment or the back stack change.
                case 6:
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Shop");
                    View view = LayoutInflater.Inflate(Resource.Layout.Empty, null);
                    view.FindViewById<TextView>(Resource.Id.warningSend).SetText(Resource.String.warningWebsite);
                    AlertDialog.Builder alertDialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogCustom);
                    alertDialog.SetView(view);
                    alertDialog.SetTitle("");
                    alertDialog.SetNeutralButton("OK", delegate
                    {
                        alertDialog.Dispose();
                    });
                    alertDialog.Create().Show();
                    return;
                case 7:
                    fragment = LoanCalculator.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Loan Calculator");
                    break;
                case 8:
                    fragment = new ServiceExpStart();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Feedback");
                    break;
                // MyCarTab is given a tabId of 0 in its arguments bundle.
                case 9:
                    fragment = MyCarTab.NewInstance();
                    var args = new Bundle();
                    args.PutInt("tabId", 0);
                    fragment.Arguments = args;
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("MyCar");
                    break;
                case 10:
                    fragment = Part_list.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Part Catalogue");
                    break;
                case 11:
                    fragment = Favourite_list.NewInstance();
                    break;
                case 12:
                    fragment = PrayerTimes.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Lifestyle");
                    break;
                case 13:
                    fragment = SafetyVideoFragment.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Safety Video");
                    break;
                case 14:
                    fragment = TabFragment3.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("About Us");
                    break;
                case 21:
                    fragment = MyOrderFragment.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Order Details");
                    break;
                case 22:
                    fragment = NotificationFragment.NewInstance();
                    break;
                case 888:
                    fragment = NewsFragment.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("News");
                    break;
                case 999:
                    fragment = Profile.NewInstance();
                    if (networkAccess == NetworkAccess.Internet)
                        LogClient.SendLog("Profile");
                    break;
                default:
                    break;
            }

            // Saved before committing, so the next call can spot a repeat of this same screen.
            this.oldPosition = position;
            this.oldFragment = fragment;

            // Every position above zero is pushed onto the back stack and gets the ic_menu17
            // indicator; position 0 replaces the frame without a stack entry, so Home is the root
            // that back returns to.
            if (position > 0)
            {
                this.SupportFragmentManager.BeginTransaction()
               .Replace(Resource.Id.frame_layout, fragment)
               .AddToBackStack(null)
               .Commit();

                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu17);
            }
            else
            {
                this.SupportFragmentManager.BeginTransaction()
               .Replace(Resource.Id.frame_layout, fragment)
               .Commit();


            }
        }

        /// <summary>
        /// The home button goes back while the back stack has entries; at the root it shows the
        /// ic_menu47 indicator and opens the drawer.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            if (item.ItemId == Android.Resource.Id.Home)
            {
                if (this.SupportFragmentManager.BackStackEntryCount >= 1)
                {
                    OnBackPressed();
                }
                else
                {
                    SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu47);
                    drawerLayout.OpenDrawer(GravityCompat.Start);
                }
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Each start resets shouldClose to false.
        /// </summary>
        protected override void OnStart()
        {

            base.OnStart();
            shouldClose = false;

        }

        /// <summary>
        /// IBackButtonListener entry point; it runs the activity's full back logic.
        /// </summary>
        public void OnBackButtonPressed()
        {
            OnBackPressed();
        }

        /// <summary>
        /// The manifest attribute declares orientation and locale changes as handled here, so the
        /// system calls this instead of restarting; Recreate then rebuilds the activity, and
        /// OnCreate runs again with saved state.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            SetContentView(Resource.Layout.Home);
            Recreate();
        }


        /// <summary>
        /// Adds nothing beyond the base resume.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

        }


    }
}
