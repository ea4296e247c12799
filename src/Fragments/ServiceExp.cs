/*
 * Takes the RO number the user types, checks it on the device and against a remote service, and
 * opens the first question step once it passes. Nxt1_Click applies the checks in a fixed order:
 * the field is not empty, the text is exactly 10 characters, the device has internet access, and
 * CheckRONumber does not return "No". Each failed check shows a toast and ends the click. A pass
 * creates ServiceExp1 with the RO number and index 0 and puts it into frame_layout on the back
 * stack. The text field and the button are bound in OnCreateView, so the click handler relies on
 * that having run.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using Xamarin.Essentials;
using WELVONOR.Net.Helpers;
using System.Collections.Generic;
using Android.Content;
using Java.Lang;
using System.Text;
using Newtonsoft.Json.Linq;
using Android.Runtime;
using System.Net.Http;
using System.Threading.Tasks;

namespace WELVONOR.Fragments
{

    public class ServiceExp : Fragment
    {

        private Button nxt1;
        /// <summary>
        /// Read straight from the widget on each click and not trimmed, so leading or trailing
        /// spaces count toward the 10 characters.
        /// </summary>
        private EditText roNo;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View layout = inflater.Inflate(Resource.Layout.service_exp, container, false);

            roNo = layout.FindViewById<EditText>(Resource.Id.txt_roNo);

            nxt1 = layout.FindViewById<Button>(Resource.Id.btn_nxt1);
            // The view is inflated afresh in each OnCreateView, so each new button instance gets
            // exactly one handler.
            nxt1.Click += Nxt1_Click;

            return layout;
        }

        /// <summary>
        /// This is async void because it is an event handler. Its only awaited call, CheckRONumber,
        /// catches its own exceptions and turns them into a string.
        /// </summary>
        async void Nxt1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(roNo.Text))
            {
                // A LocaleLanguage other than exactly "en", including null, gets the non-English
                // message.
                if(Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter RO Number", ToastLength.Short).Show();

                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nombor servis", ToastLength.Short).Show();

                }
                nxt1.Enabled = true;
            }

            else
            {
                //RO Number must be 10 characters
                if (roNo.Text.Length != 10)
                {
                    if(Settings.LocaleLanguage =="en")
                    {
                        Toast.MakeText(Activity, "Please insert correct RO Number", ToastLength.Short).Show();

                    }
                    else
                    {
                        Toast.MakeText(Activity, "Sila masukkan nombor servis yang betul", ToastLength.Short).Show();

                    }
                }
                else
                {
                    //Check Internet Connection
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        if (Settings.LocaleLanguage == "en")
                        {
                            Toast.MakeText(Activity, "Please check your internet connection..", ToastLength.Short).Show();
                        }
                        else
                        {
                            Toast.MakeText(Activity, "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                        }
                    }
                    else
                    {
                        //Check RO NO
                        if (await CheckRONumber(roNo.Text) == "No")
                        {
                            Toast.MakeText(Activity, "Sorry! RO Number has been used.", ToastLength.Short).Show();
                        }
                        else
                        {
                            FragmentTransaction transaction = FragmentManager.BeginTransaction();
                            ServiceExp1 frag = new ServiceExp1();
                            Bundle bundle = new Bundle();
                            // No "Question" array is passed here, while ServiceExp10 passes one
                            // when it goes back to ServiceExp1.
                            bundle.PutString("RoNo", roNo.Text);
                            // ServiceExp10 reads "No" as its current question index and sends 4
                            // when it returns to ServiceExp1, so 0 here starts that count at the
                            // beginning.
                            bundle.PutInt("No", 0);

                            frag.Arguments = bundle;

                            transaction.Replace(Resource.Id.frame_layout, frag);
                            // Kept on the back stack, so Back from the question step comes back to
                            // this entry screen.
                            transaction.AddToBackStack(null);
                            transaction.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Posts {"SId": rono} and returns the response's "errors" field as text. The request is
        /// awaited, so the UI thread is not blocked while it runs.
        /// </summary>
        protected async Task<string> CheckRONumber(string rono)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // BaseAddress holds the full endpoint, and the request below posts straight to
                    // it.
                    client.BaseAddress = new Uri("https://feedback.example/api/CheckRO");
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                    Dictionary<string, string> data = new Dictionary<string, string>();
                    data.Add("SId", rono);

                    // For rono "1234567890" the body is {"SId":"1234567890"}.
                    StringContent content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };

                    HttpResponseMessage response = await client.SendAsync(request);
                    using (HttpContent result = response.Content)
                    {
                        var returnString = await result.ReadAsStringAsync();

                        // A body that is not JSON makes Parse throw, and the catch below turns
                        // that into "No".
                        JObject messageobj = JObject.Parse(returnString);
                        // A string token gives its text without quotes, so a reply {"errors":"No"}
                        // returns "No". A reply with no "errors" key gives a null token, throws
                        // here and also ends in the catch.
                        return messageobj["errors"].ToString();
                    }

                }
            }
            catch (System.Exception ex)
            {
                return "No";
            }
        }

    }
}
