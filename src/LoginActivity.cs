/*
 * Handles sign-in. LoginActivity checks connectivity, posts the email and password as a form, and
 * parses the JSON reply. On success it stores the token and user name, loads the profile into
 * Settings, and awaits a car sync before opening HomeActivity. Skip opens HomeActivity without
 * signing in, and the two text links open registration and password reset. The same source also
 * holds two list adapters, an intro slider that leads to this login screen, and a bare activity
 * that only sets a layout.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using WELVONOR.Net.Models;
using WELVONOR.Net.Helpers;
using WELVONOR.Fragments;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using WELVONOR.Helpers;
using System.Net;
using Xamarin.Essentials;
using WELVONOR.Net.Services;
using Android.Util;
using FFImageLoading;
using Android.Text;

namespace WELVONOR
{
    /// <summary>
    /// SingleTop means an intent for this activity while it is already on top reuses that instance
    /// instead of stacking a second login screen.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/Icon", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class LoginActivity : BaseActivity
    {
        /// <summary>
        /// Kept as a field because Login_Click disables it for the whole request and must turn it
        /// back on from more than one place.
        /// </summary>
        Button btnLogin;

        protected override int LayoutResource => Resource.Layout.activity_login;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Views are looked up after base.OnCreate returns, so the layout must already be in
            // place by then, or the Click subscriptions below get null views.
            btnLogin = FindViewById<Button>(Resource.Id.loginButton);
            TextView signup = FindViewById<TextView>(Resource.Id.signupButton);
            TextView forgot = FindViewById<TextView>(Resource.Id.forgotButton);
            Button skip = FindViewById<Button>(Resource.Id.skipButton);

            btnLogin.Click += Login_Click;
            skip.Click += Skip_Click;
            signup.Click += SignUp_Click;
            forgot.Click += Forgot_Click;
        }

        /// <summary>
        /// The network check comes before anything else, so an offline tap only shows a toast,
        /// without opening the spinner or disabling the button.
        /// </summary>
        private async void Login_Click(object sender, EventArgs e)
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // Any language code other than "en" gets the Malay text.
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please check your internet connection..", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(this, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                }
                return;

            }
            // The spinner cannot be dismissed by the user, so it blocks the screen until one of
            // the branches below hides it.
            ProgressDialog progress = new ProgressDialog(this);
            progress.Indeterminate = true;
            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            progress.SetCancelable(false);
            progress.Show();

            // Disabled so a second tap cannot start a parallel login. Each of the three outcomes
            // below turns it back on.
            btnLogin.Enabled = false;
            EditText emailField = FindViewById<EditText> (Resource.Id.EdtEmail);
            EditText passwordField = FindViewById<EditText>(Resource.Id.EdtPassword);
            var email = emailField.Text;
            var password = passwordField.Text;
            JObject joResult;
            bool validation;
            // The login response carries "status" and "token"; on failure the same "token" field
            // holds the message shown to the user. A reply that cannot be read, or no reply,
            // hides the spinner and gives the connection message.
            try
            {
                joResult = JObject.Parse(await PostLoginAsync(email, password));
                // The cast throws if "status" is missing or not a boolean, which lands in the
                // catch just like a failed request.
                validation = (bool)joResult["status"];
            }
            catch (Exception)
            {
                progress.Hide();
                btnLogin.Enabled = true;
                Toast.MakeText(this, Settings.LocaleLanguage == "en" ? "Please check your internet connection.." : "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                return;
            }
            if (validation)
            {
                var access_token = joResult["token"].ToString();
                var username = joResult["username"].ToString();
                // The login flag is passed to SaveLogin as the string "true", not a bool.
                var islogin = "true";
      
                SharedPreference.SaveLogin(this, access_token, username, islogin);
                // Set in Settings as well as in the saved preference, because GetProfileAsync
                // below is called with Settings.UserToken.
                Settings.UserToken = (string)joResult["token"];

                btnLogin.Enabled = true;

                // The profile is fetched only after the token is stored in Settings, because the
                // request is built from Settings.UserToken. No reply leaves the stored profile
                // untouched, as an empty one does.
                string profileJson;
                try { profileJson = await GetProfileAsync(Settings.UserToken); } catch (Exception) { profileJson = string.Empty; }
                UpdateProfileUI(profileJson);

                // Awaits the car sync, so the progress dialog stays up and HomeActivity opens only
                // after local car data is in place.
                await Task.Run(async () =>
                {
                    await SoldaTixDataManager.DefaultManager.MyCarSyncAsync();
                });

                progress.Hide();

                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Login Success", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "Log masuk berjaya", ToastLength.Long).Show();
                }
                // Start your new activity
                var intent = new Intent(this, typeof(HomeActivity));
                // ClearTop plus Finish removes the login screen, so Back from HomeActivity does
                // not return here.
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                Finish();

            }
            else
            {
                progress.Hide();
                // For example, a reply of {"status":false,"token":"Invalid password"} shows
                // "Invalid password" as a long toast.
                Toast.MakeText(this, (string)joResult["token"], ToastLength.Long).Show();
                btnLogin.Enabled = true;
            }
        }

        public void UpdateProfileUI(string data)
        {
            // Only the exact empty string skips the update. That is what GetProfileAsync returns
            // on a non-success status, and what Login_Click substitutes when the request throws.
            if (data != string.Empty)
            {
                var model = JsonConvert.DeserializeObject<UserProfile>(data);

                Settings.UserName = model.username.ToString();
                Settings.UserEmail = model.email.ToString();
                Settings.UserPhone = model.phoneNo.ToString();

                // A missing avatar is stored as an empty string, so readers of Settings.UserAvatar
                // get "" rather than null when there is no picture.
                if(model.avatar == null)
                {
                    Settings.UserAvatar = string.Empty;
                }
                else
                {
                Settings.UserAvatar = model.avatar.ToString();
                }
            }
        }

        /// <summary>
        /// The token travels in the query string, and the full URI serves both as BaseAddress and
        /// as the request URI. Send errors are not caught here; they reach Login_Click, which
        /// treats them as an empty profile.
        /// </summary>
        private async Task<string> GetProfileAsync(string access_token)
        {
            string resultContent = "";
            HttpClient httpClient = new HttpClient();
            httpClient.BaseAddress = new Uri("https://app-backend.example/" + "/api/MyProfile?access_token=" + access_token);
            var httpRequest = new HttpRequestMessage(HttpMethod.Get, httpClient.BaseAddress);
            httpClient.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
            // Both headers are client defaults, so they are sent with the request below.
            httpClient.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
            var httpResponse = await httpClient.SendAsync(httpRequest);
            // An error reply's body is not a profile, so only a success body is returned.
            if (httpResponse.IsSuccessStatusCode)
                resultContent = await httpResponse.Content.ReadAsStringAsync();
            return resultContent;
        }

        /// <summary>
        /// Opens HomeActivity without storing any token, using the same ClearTop-and-Finish steps
        /// as a successful login.
        /// </summary>
        private async void Skip_Click(object sender, EventArgs e)
        {
            // Start your new activity
            var intent = new Intent (this, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// No Finish here, so Back from registration, or from reset below, returns to this screen.
        /// </summary>
        private void SignUp_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(RegisterActivity));

        }

        private void Forgot_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(ForgotActivity));
        }

        /// <summary>
        /// Errors from SendAsync, including the three-minute timeout surfacing as a
        /// TaskCanceledException, propagate to Login_Click's catch, which shows the connection
        /// toast.
        /// </summary>
        private async Task<string> PostLoginAsync(string email, string password)
        {
            var client = new HttpClient();
            client.BaseAddress = new Uri("https://app-backend.example/" + "/api/login");
            client.Timeout = TimeSpan.FromMinutes(3);

            var _postData = new Dictionary<string, string>
            {
                {"email", email },
                {"password", password }
            };

            // The credentials go as application/x-www-form-urlencoded fields named email and
            // password, not as JSON.
            var content = new FormUrlEncodedContent(_postData);
            var req = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };
            client.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = await client.SendAsync(req);
            // The body is returned whatever the status, so an error reply's message reaches the
            // caller.
            var json = await response.Content.ReadAsStringAsync();
            return json;

        }
    }

    /// <summary>
    /// Binds YouTube entries to rows showing title, channel, humanized publish date, view count and
    /// thumbnail. Tapping a row's title shows a toast and passes the video ID to the fragment's
    /// Play.
    /// </summary>
    public class VideoAdapter : BaseAdapter<YouTube>
    {
        //define few stuffs
        List<YouTube> items;
        Activity context;
        private SafetyVideoFragment fragment;
        public event EventHandler<int> ItemClick;
        public VideoAdapter(Activity _context, List<YouTube> items, SafetyVideoFragment fragment)
        {
            this.context = _context;
            this.items = items;
            this.fragment = fragment;
        }
        public override int Count
        {
            get
            {
                // The list is held by reference, so the caller's changes to it affect Count and
                // the rows the next time the list view asks.
                return items.Count;
            }
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the row ID, so an item's ID changes when items before it are
            // inserted or removed.
            return position;
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A fresh row is inflated on every call instead of reusing convertView, so each click
            // delegate below is attached to a new view and handlers never pile up on one row.
            View view = context.LayoutInflater.Inflate(Resource.Layout.video_list_item, null);
            var item = this[position];

            var imageView = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.thumbnail);
            view.FindViewById<TextView>(Resource.Id.title).Text = items[position].Title;
            view.FindViewById<TextView>(Resource.Id.textView1).Text = items[position].ChannelTitle;
            view.FindViewById<TextView>(Resource.Id.publish_date).Text = items[position].PublishedAtHumanized;
            // The count is appended unformatted, for example 1200 becomes "1200 views".
            view.FindViewById<TextView>(Resource.Id.view_count).Text = items[position].ViewCount + " views";
            // The thumbnail loads asynchronously, retrying up to three times 200 ms apart and
            // decoding at about 300 by 300. If every attempt fails, no_image.png from the file
            // path is shown instead.
            ImageService.Instance.LoadUrl(items[position].StandardThumbnailUrl)
                    .Retry(3, 200)
                    .DownSample(300, 300)
                    .ErrorPlaceholder("no_image.png", FFImageLoading.Work.ImageSource.Filepath).Into(imageView);

            // Only the title reacts to taps. The delegate captures the item this row was built
            // for.
            view.FindViewById<TextView>(Resource.Id.title).Click += delegate
            {
                Toast.MakeText(context, item.Title, ToastLength.Short).Show();
                fragment.Play(item.VideoId);
            };
            return view;
        }

        public override YouTube this[int index]
        {
            get
            {
                return items[index];
            }
        }
    }
    /// <summary>
    /// Shows demo entries in the same row layout as the video list, filling only the title and
    /// description. Unlike VideoAdapter, it reuses convertView when one is given.
    /// </summary>
    public class YouTubeApiDemoAdapter : BaseAdapter<DemoItem>
    {
        private Activity context;
        private List<DemoItem> items;

        public YouTubeApiDemoAdapter(Activity context, List<DemoItem> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override DemoItem this[int index]
        {
            get { return items[index]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.video_list_item, null);
            }
            TextView titleView = view.FindViewById<TextView>(Resource.Id.title);
            titleView.Text = items[position].Title;
            TextView disabledHintView = view.FindViewById<TextView>(Resource.Id.description);
            disabledHintView.Text = items[position].DisabledText;
            // Both branches set visibility and color because a recycled row keeps the state of its
            // previous item. Invisible rather than Gone keeps the hint's space, so every row has
            // the same height.
            if (items[position].IsEnabled)
            {
                disabledHintView.Visibility = ViewStates.Invisible;
                titleView.SetTextColor(Android.Graphics.Color.White);
            }
            else
            {
                disabledHintView.Visibility = ViewStates.Visible;
                titleView.SetTextColor(Android.Graphics.Color.Gray);
            }

            return view;
        }
    }
    /// <summary>
    /// Row data for YouTubeApiDemoAdapter. DisabledText is shown only while IsEnabled is false.
    /// </summary>
    public class DemoItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public bool IsEnabled { get; set; }
        public string DisabledText { get; set; }
    }

    /// <summary>
    /// Intro screens shown as four slides in a fixed order, each with a title, text, image and
    /// three colors. Done or Skip both lead to LoginActivity.
    /// </summary>
    [Activity(Label = "IntroSlider", Theme = "@style/Theme.AppCompat.Light.NoActionBar")]
    public class IntroSlider : AppIntro.AppIntro
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Instance of AppIntroFragment
            AddSlide(AppIntro.AppIntroFragment.NewInstance("LANGUAGE", "Velora now available in English and Bahasa Malaysia",Resource.Drawable.day_06, Android.Graphics.Color.ParseColor("#ebffff").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb()));
            AddSlide(AppIntro.AppIntroFragment.NewInstance("SERVICE", "Book your slot in advance\n\nMake service appointment with date and time selection to gain priority", Resource.Drawable.slide_04, Android.Graphics.Color.ParseColor("#ebffff").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb()));
            AddSlide(AppIntro.AppIntroFragment.NewInstance("TEST DRIVE", "Test your interest to the road\n\nMake sure of your selection by experiencing it on-the-road", Resource.Drawable.testimonial, Android.Graphics.Color.ParseColor("#ebffff").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb()));
            AddSlide(AppIntro.AppIntroFragment.NewInstance("MODELS", "Browse our current models\n\nAll Velora lineup can be viewed in its entirety", Resource.Drawable.slide_01, Android.Graphics.Color.ParseColor("#ebffff").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb(), Android.Graphics.Color.ParseColor("#000952").ToArgb()));

            // Hide Status bar
            ShowStatusBar(false);

            // Changing the bar background color
            SetBarColor(Android.Graphics.Color.ParseColor("#333639").ToArgb());

            // Changing the seprator color (The small dot like indicator)
            SetSeparatorColor(Android.Graphics.Color.ParseColor("#2196F3").ToArgb());
        }

        public override void OnDonePressed()
        {
            // Logic after the done button is pressed
            StartActivity(new Intent(this, typeof(LoginActivity)));
            // Finishing removes the intro, so Back from the login screen does not reopen it.
            Finish();
        }

        /// <summary>
        /// Unlike OnDonePressed, the intro is not finished here, so it stays beneath LoginActivity
        /// on the back stack.
        /// </summary>
        public override void OnSkipPressed()
        {
            // Logic after the skip button is pressed
            StartActivity(new Intent(this, typeof(LoginActivity)));
        }

        public override void OnSlideChanged()
        {
        }

    }

    /// <summary>
    /// Only shows the activity_main layout and has no logic of its own.
    /// </summary>
    [Activity(Label = "CardView", Icon = "@drawable/Icon", Theme = "@style/Theme.AppCompat.Light.NoActionBar")]
    public class Main : AndroidX.AppCompat.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.activity_main);
        }
    }
}
