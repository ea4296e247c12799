/*
 * Shows three notification-preference toggles and keeps them in step with a remote user-setting
 * service. OnCreateView labels the three row layouts and wires each toggle to OnSwitchChanged.
 * OnResume fetches the logged-in user's saved settings and applies them while isAPIRunning is
 * raised, so those changes are not posted back. A toggle change posts all three states, and a
 * reply of exactly "true" shows a localized toast. Creating the view also changes the activity
 * toolbar icon and the shared Settings.IsHome and ActivityName values.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;
using WELVONOR.Net.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace WELVONOR.Fragments
{
    public class NotificationFragment : Fragment
    {
        /// <summary>
        /// Each toggle is set only when its row layout is found. OnResume and OnSwitchChanged read
        /// all three, and a missing one ends in their catch blocks.
        /// </summary>
        private ToggleButton toggleShip;
        private ToggleButton toggleOffer;
        private ToggleButton togglePush;
        /// <summary>
        /// True while OnResume applies server values, and the CheckedChange handlers skip
        /// OnSwitchChanged during that time. For example, if the service returns Offer true while
        /// toggleOffer is off, setting Checked raises CheckedChange, the handler sees true, and no
        /// POST is sent.
        /// </summary>
        private bool isAPIRunning = false;
        private bool isLogin = true;

        public static NotificationFragment NewInstance()
        {
            var fragment = new NotificationFragment { Arguments = new Bundle() };
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.notificationLayout, null);
            try
            {
                // Rows 1 and 2 use the same child ids, so each lookup goes through its row view
                // rather than the root to reach the right copy.
                var layout1 = view.FindViewById<LinearLayout>(Resource.Id.notifi_layout_1);
                var layout2 = view.FindViewById<LinearLayout>(Resource.Id.notifi_layout_2);
                var layout3 = view.FindViewById<LinearLayout>(Resource.Id.notifi_layout_3);
                if (isLogin)
                {
                    if (layout1 != null)
                    {
                        var mtitle = layout1.FindViewById<TextView>(Resource.Id.notifi_title);
                        var msubTitle = layout1.FindViewById<TextView>(Resource.Id.notifi_subtitle);
                        var mhowTitle = layout1.FindViewById<TextView>(Resource.Id.notifi_howto);
                        toggleShip = layout1.FindViewById<ToggleButton>(Resource.Id.notifyswitch);
                        mtitle.Text = "Your Shipments";
                        msubTitle.Text = "Find out when packages ship & arrive";
                        mhowTitle.Text = "Shipment Notifications";
                    }
                    if (layout2 != null)
                    {
                        var mtitle = layout2.FindViewById<TextView>(Resource.Id.notifi_title);
                        var msubTitle = layout2.FindViewById<TextView>(Resource.Id.notifi_subtitle);
                        var mhowTitle = layout2.FindViewById<TextView>(Resource.Id.notifi_howto);
                        toggleOffer = layout2.FindViewById<ToggleButton>(Resource.Id.notifyswitch);
                        mtitle.Text = "Your Offers";
                        msubTitle.Text = "Find out your offers";
                        mhowTitle.Text = "Offers Notifications";
                    }
                    if (layout3 != null)
                    {
                        // The third row uses its own title id, and its toggle is looked up by a
                        // numeric resource id instead of a named one.
                        var mtitle3 = layout3.FindViewById<TextView>(Resource.Id.notifi_title_push);
                        togglePush = layout3.FindViewById<ToggleButton>(0x7f090446);
                        mtitle3.Text = "Push Notification";
                    }
                    if (toggleShip != null)
                    {
                        toggleShip.CheckedChange += (sender, e) =>
                        {
                            if (!isAPIRunning)
                            {
                                OnSwitchChanged();
                            }
                        };
                    }
                    if (toggleOffer != null)
                    {
                        toggleOffer.CheckedChange += (sender, e) =>
                        {
                            if (!isAPIRunning)
                            {
                                OnSwitchChanged();
                            }
                        };
                    }
                    if (togglePush != null)
                    {
                        togglePush.CheckedChange += (sender, e) =>
                        {
                            if (!isAPIRunning)
                            {
                                OnSwitchChanged();
                            }
                        };
                    }
                }
                else
                {
                    layout1.Visibility = ViewStates.Gone;
                    layout2.Visibility = ViewStates.Gone;
                    layout3.Visibility = ViewStates.Gone;
                }
                // These writes reach beyond this fragment: the activity's toolbar icon and the
                // app-wide Settings values stay changed after it is gone.
                var toolbar = Activity.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
                toolbar.SetNavigationIcon(Resource.Drawable.my_proton_logo);
                WELVONOR.Net.Helpers.Settings.IsHome = false;
                WELVONOR.Net.Helpers.Settings.ActivityName = "HomeActivity";
            }
            catch (Exception ex)
            {
                // A failure anywhere above is only logged, and the view is still returned,
                // possibly with some rows unlabeled or some toggles unwired.
                System.Console.Error.WriteLine(ex.Message);
            }
            return view;
        }

        /// <summary>
        /// Async void, so it runs up to the first await before returning. Exceptions inside it are
        /// caught here and never reach the caller.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            try
            {
                if (isLogin)
                {
                    isAPIRunning = true;
                    var settings = await GetUserSettingAsync(SharedPreference.GetLogin().UserName);
                    if (settings != null)
                    {
                        // Only the first entry of Table is applied; an empty Table throws, is
                        // logged by the catch, and leaves the toggles as they were.
                        toggleOffer.Checked = settings.Table[0].Offer;
                        toggleShip.Checked = settings.Table[0].Shipment;
                        togglePush.Checked = settings.Table[0].PushNotification;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex.Message);
            }
            // Cleared after both success and failure, and only once the request has finished, so
            // user toggles made while the fetch is pending are not posted.
            isAPIRunning = false;
        }

        /// <summary>
        /// Fired by any of the three toggles. It sends the current state of all three, not just the
        /// one that changed.
        /// </summary>
        private async void OnSwitchChanged()
        {
            try
            {
                UserSettingRequest model = new UserSettingRequest();
                model.emailId = SharedPreference.GetLogin().UserName;
                model.offer = toggleOffer.Checked;
                model.shipment = toggleShip.Checked;
                model.pushNote = togglePush.Checked;
                var reply = await PostUserSettingAsync(model);
                // Compared with the literal "true". A failed request returns the HTTP reason
                // phrase, such as "Not Found", which does not match, so no toast appears.
                if (!string.IsNullOrEmpty(reply) && reply.Equals("true"))
                {
                    if (WELVONOR.Net.Helpers.Settings.LocaleLanguage == "en")
                        Toast.MakeText(Activity, "Settings Saved..", ToastLength.Short).Show();
                    else
                        Toast.MakeText(Activity, "Tetapan Disimpan..", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex.Message);
            }
        }

        private async Task<string> PostUserSettingAsync(UserSettingRequest model)
        {
            HttpClient httpClient = new HttpClient();
            string url = "https://shop.example/APIShop_DEV/api//api/UserSetting/Post?";
            string reqParam = "emailId=" + Uri.EscapeDataString(model.emailId ?? "") + "&shipment=" + model.shipment + "&offer=" + model.offer + "&pushNote=" + model.pushNote;
            // All values travel in the query string; the body is empty and carries only a JSON
            // content type.
            HttpContent body = new StringContent("");
            body.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            HttpResponseMessage post = await httpClient.PostAsync(url+reqParam, body);
            if (post.IsSuccessStatusCode)
            {
                return await post.Content.ReadAsStringAsync();
            }
            else
            {
                // A non-success status returns its reason phrase instead of throwing. Network
                // exceptions propagate to the catch in OnSwitchChanged.
                return post.ReasonPhrase;
            }
        }

        public async Task<NotificationResponse> GetUserSettingAsync(string email)
        {
                try
                {
                    HttpClient httpClient = new HttpClient();
                    string url = "https://shop.example/APIShop_DEV/api//api/UserSetting/Get?email=" + Uri.EscapeDataString(email ?? "");
                    // The status code is not checked, so an error body is deserialized the same
                    // way. Any exception, including bad JSON, ends in the null return below.
                    var response = await httpClient.GetAsync(url);
                    var responseJsonString = await response.Content.ReadAsStringAsync();
                    NotificationResponse settings = JsonConvert.DeserializeObject<NotificationResponse>(responseJsonString);
                    return settings;
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
                return null;
        }


    }
}
