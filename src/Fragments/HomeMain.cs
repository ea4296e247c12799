/*
 * Builds the home screen: a grid of image buttons, a rotating banner of five remote images and a
 * check for a newer app version. Every button except "my car" passes a fixed number to
 * ListItemClicked. That number either swaps a new fragment into frame_layout on the back stack or,
 * for the shop, shows a "coming soon" dialog. When online, each choice is logged. The my-car
 * button first checks the stored user token and sends the user to LoginActivity instead when the
 * token is short or expired. The version check runs only when Xamarin.Essentials reports internet
 * access, and any failure in it is ignored.
 */
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using System;
using Android.Views;
using Android.Widget;
using WELVONOR;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Navigation;
using TechnoLifeStyle.ImageSlider;
using AndroidX.ViewPager.Widget;
using Xamarin.Essentials;
using Android.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// OnBackPressed fulfils IBackButtonListener, so whatever calls that interface can unwind this
    /// fragment's back stack.
    /// </summary>
    public class HomeMain : AndroidX.Fragment.App.Fragment, IBackButtonListener
    {
        ImageButton srv;
        ImageButton call;
        ImageButton promo;
        ImageButton maps;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The argument bundle is empty because this fragment reads no arguments.
        /// </summary>
        public static HomeMain NewInstance()
        {
            var fragment = new HomeMain { Arguments = new Bundle() };
            return fragment;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.home_main, container, false);
            var toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            AddtoCartHelper.GetAddtoCartCount();
            ((HomeActivity)this.Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu_black_24dp);

            // The numbers 1 to 9 given to ListItemClicked must match its switch cases; the my-car
            // button reaches 8 only through the token check below.
            srv = view.FindViewById<ImageButton>(Resource.Id.btn_service);
            srv.Click += (object sender, EventArgs e) => ListItemClicked(1);

            call = view.FindViewById<ImageButton>(Resource.Id.btn_contact);
            call.Click += (object sender, EventArgs e) => ListItemClicked(2);

            promo = view.FindViewById<ImageButton>(Resource.Id.btn_promotion);
            promo.Click += (object sender, EventArgs e) => ListItemClicked(3);

            maps = view.FindViewById<ImageButton>(Resource.Id.btn_location);
            maps.Click += (object sender, EventArgs e) => ListItemClicked(4);

            var btnmodels = view.FindViewById<ImageButton>(Resource.Id.btn_models);
            btnmodels.Click += (object sender, EventArgs e) => ListItemClicked(5);

            var btnshop = view.FindViewById<ImageButton>(Resource.Id.btn_shop);
            btnshop.Click += (object sender, EventArgs e) => ListItemClicked(6);

            var btnfeedback = view.FindViewById<ImageButton>(Resource.Id.btn_feedback);
            btnfeedback.Click += (object sender, EventArgs e) => ListItemClicked(7);

            var btnmycar = view.FindViewById<ImageButton>(Resource.Id.btn_mycar);
            btnmycar.Click += (object sender, EventArgs e) => {

                // A token of 20 characters or fewer is handled the same as having no token and
                // goes straight to login.
                if (WELVONOR.Net.Helpers.Settings.UserToken.Length > 20)
                {
                    // An expired token also goes to login, so ListItemClicked(8) only runs for a
                    // long, unexpired token.
                    if (!WELVONOR.Net.Helpers.TokenUtils.IsTokenExpired(WELVONOR.Net.Helpers.Settings.UserToken))
                        ListItemClicked(8);
                    else
                    {
                        Intent loginIntent = new Intent(this.Activity, typeof(LoginActivity));
                        // NewTask together with ClearTask clears the current task before
                        // LoginActivity starts, so Back from login does not return to this screen.
                        loginIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                        StartActivity(loginIntent);
                    }
                }
                else
                {
                    Intent loginIntent = new Intent(this.Activity, typeof(LoginActivity));
                    loginIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    StartActivity(loginIntent);
                }
            };

            var btnLoanCalc = view.FindViewById<ImageButton>(Resource.Id.btn_loan_calc);
            btnLoanCalc.Click += (object sender, EventArgs e) => ListItemClicked(9);

            var slider = view.FindViewById<FlipperLayout>(Resource.Id.flipper_image);

            // Each URL carries the current time down to the second as a query value, so a cache
            // keyed on the full URL never matches an earlier load.
            string[] images = {
                $"https://media-store.example/banner/1.jpg?v={DateTime.Now.ToString("yyMMddHHmmss")}",
                $"https://media-store.example/banner/2.jpg?v={DateTime.Now.ToString("yyMMddHHmmss")}",
                $"https://media-store.example/banner/3.jpg?v={DateTime.Now.ToString("yyMMddHHmmss")}",
                $"https://media-store.example/banner/4.jpg?v={DateTime.Now.ToString("yyMMddHHmmss")}",
                $"https://media-store.example/banner/5.jpg?v={DateTime.Now.ToString("yyMMddHHmmss")}"
            };
            slider.ScrollTimeInSec = 6;

            // This count indexes images directly; a value above the array length throws
            // IndexOutOfRangeException while the view is being built.
            int count = 5;
            // Display each image on the slider
            for (int i = 0; i < count; i++)
            {
                FlipperView flipper = new FlipperView(this.Context);
                flipper.SetImageUrl(images[i]).SetImageScaleType(ImageView.ScaleType.FitCenter);
                slider.AddFlipperView(flipper);
            }

            string lastversion = string.Empty;

            // Offline, only a toast is shown, English when LocaleLanguage is "en" and Malay
            // otherwise, and lastversion stays empty so no update dialog appears.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                    Toast.MakeText(this.Activity, "Please check your internet connection..", ToastLength.Long).Show();
                else
                    Toast.MakeText(this.Activity, "Sila semak sambungan internet anda..", ToastLength.Long).Show();
            }
            else
                try { lastversion = GetLatestVersion(); } catch (Exception) { }

            // Any difference from the stored version triggers the prompt, including a server
            // version lower than the installed one. A failed check leaves lastversion empty.
            if (!string.IsNullOrEmpty(lastversion) && lastversion != WELVONOR.Net.Helpers.Settings.AppVersion.ToString())
            {
                View messageView = LayoutInflater.Inflate(Resource.Layout.showcontent, null, false);
                TextView _content = (TextView)messageView.FindViewById(Resource.Id.txtContent);
                _content.Text = "Update your Car Care Official App to enjoy the latest features.\n\nCurrent app version : " + lastversion + "\n\nYour app version :" + WELVONOR.Net.Helpers.Settings.AppVersion;
                AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity,Resource.Style.MyAlertDialogTheme2);
                alertDialog.SetView(messageView);
                alertDialog.SetTitle("New Version Available");
                // The button press closes the dialog; the handler then only disposes the builder.
                alertDialog.SetNegativeButton("Later", (c, e) => { alertDialog.Dispose(); });
                alertDialog.SetPositiveButton("Update Now", (c, e) =>
                {
                    // ActionView on a store URL lets the system pick an app, such as the Play
                    // Store or a browser, to open the listing.
                    var updateintent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.example.carcare&hl=en"));
                    StartActivity(updateintent);
                });
                alertDialog.Create().Show();
            }

            return view;
        }

        /// <summary>
        /// Fetches a JSON document with a GET and returns its "version" field as a string. A
        /// non-success status returns an empty string, and any exception goes to the caller, which
        /// catches it.
        /// </summary>
        private string GetLatestVersion()
        {
            var client = new System.Net.Http.HttpClient();
            client.BaseAddress = new System.Uri($"https://media-store.example/version/android.json");
            HttpResponseMessage response = null;

            var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);

            // Result waits for the response on the calling thread; here that is OnCreateView, so
            // the screen does not appear until the request ends or fails.
            response = client.SendAsync(request).Result;

            if (response.IsSuccessStatusCode)
            {
                string result = response.Content.ReadAsStringAsync().Result;
                var resultObject = JObject.Parse(result);
                // A missing "version" key makes the indexer return null, and ToString then throws;
                // OnCreateView catches that and keeps lastversion empty.
                return resultObject["version"].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Turns a menu number into a new fragment and shows it in frame_layout, first marking the
        /// navigation drawer item and switching the up indicator to the white menu icon.
        /// </summary>
        private void ListItemClicked(int position)
        {
            // Network access is read once, so every logging decision in this call uses the same
            // snapshot.
            var connected = Connectivity.NetworkAccess;
            AndroidX.Fragment.App.Fragment fragment = null;
            ((HomeActivity)this.Activity).FindViewById<NavigationView>(Resource.Id.navigationView).SetCheckedItem(position);
            ((HomeActivity)this.Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_menu_white_24dp);
            switch (position)
            {
                case 1: //service
                    fragment = ServiceTab.NewInstance();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Service");
                    break;
                case 2:
                    fragment = new Help();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Assistance");
                    break;
                case 3:
                    fragment = PromoTab.NewInstance();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Promotion");
                    break;
                case 4:
                    fragment = MapsFragment.NewInstance();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Location");
                    break;
                case 5:
                    fragment = ModelTab.NewInstance();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Models");
                    break;
                case 6:
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Shop");

                    // The shop case returns before the transaction, so the home fragment stays in
                    // place and only the dialog appears.
                    View messageView = LayoutInflater.Inflate(Resource.Layout.showcontent, null, false);
                    TextView _content = (TextView)messageView.FindViewById(Resource.Id.txtContent);
                    _content.SetText(Resource.String.comingsoon);
                    AlertDialog.Builder alertDialog = new AlertDialog.Builder(this.Activity,Resource.Style.MyAlertDialogTheme2);
                    alertDialog.SetView(messageView);
                    alertDialog.SetTitle("");
                    alertDialog.SetNeutralButton("OK", (c, e) => { alertDialog.Dispose(); });
                    alertDialog.Create().Show();
                    return;

                case 7:
                    fragment = new ServiceExpStart();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Feedback");
                    break;
                case 8:
                    fragment = MyCarTab.NewInstance();
                    // This bundle replaces the Arguments set by NewInstance, so tabId 0 is the
                    // only argument MyCarTab receives.
                    Bundle bundle = new Bundle();
                    bundle.PutInt("tabId", 0);
                    fragment.Arguments = bundle;
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("MyCar");
                    break;
                case 9:
                    fragment = LoanCalculator.NewInstance();
                    if (connected == NetworkAccess.Internet)
                        LogClient.SendLog("Loan Calculator");
                    break;
                case 999:
                    fragment = Profile.NewInstance();
                    break;

            }
            // AddToBackStack lets Back undo the swap and bring the home fragment back.
            var trans = FragmentManager.BeginTransaction();
            trans.Replace(Resource.Id.frame_layout, fragment);
            trans.AddToBackStack(null);
            trans.Commit();
        }


        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Asks the fragment manager once per current back stack entry to pop back to the entry
        /// with id 0, without removing that entry.
        /// </summary>
        public void OnBackPressed()
        {
            // BackStackEntryCount is read once when the loop starts; PopBackStack only queues the
            // pop, so the count does not change during the loop.
            for (int i = FragmentManager.BackStackEntryCount; i > 0; i--)
            {
                FragmentManager.PopBackStack(0, 0);
            }
        }





    }
}
