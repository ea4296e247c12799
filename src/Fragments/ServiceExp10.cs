/*
 * Shows one yes/no question of the feedback sequence, picked by the index passed in, and submits
 * every collected answer. OnCreate rebuilds the answer list, the index and the RO number from the
 * arguments of the previous step. The yes and no buttons write "1" or "2" into the current
 * question and swap the button backgrounds. Sbmt_Click won't submit while that answer is still
 * "-1". Otherwise it posts the whole list through PostSFAsync, shows the result and replaces the
 * screen with HomeMain after popping the back stack. Both the back button and the system back key
 * reopen ServiceExp1 with the list, so answers survive the trip.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.Lang;
using Java.Net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using WELVONOR.Helpers;
using System.Net;
using Android.Runtime;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    public class ServiceExp10 : Fragment, IBackButtonListener
    {
        /// <summary>
        /// The yes, no, submit and back handlers share this list, and index points at the entry
        /// they read and write.
        /// </summary>
        private List<Question> lstQuestion;
        private int index;
        private string roNo;
        private Button sbmt;
        private Button bck9;
        private Button yesAnswer, noAnswer;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The arguments must hold "RoNo", "No" and "Question". If the "Question" array is
            // missing, GetParcelableArray yields null and the foreach below throws.
            roNo = Arguments.GetString("RoNo");
            index = Arguments.GetInt("No");
            var parcelables = Arguments.GetParcelableArray("Question");
            lstQuestion = new List<Question>();
            // Each element is cast to Question as it is enumerated, so an element of another type
            // throws InvalidCastException.
            foreach (Question q in parcelables)
            {
                lstQuestion.Add(q);
            }

        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View layout = inflater.Inflate(Resource.Layout.service_exp10, container, false);

            sbmt = layout.FindViewById<Button>(Resource.Id.btn_sbmt);
            sbmt.Click += Sbmt_Click;

            bck9 = layout.FindViewById<Button>(Resource.Id.btn_bck9);
            bck9.Click += Bck9_Click;

            yesAnswer = layout.FindViewById<Button>(Resource.Id.yesAnswer);
            yesAnswer.Click += yesAnswer_Click;

            noAnswer = layout.FindViewById<Button>(Resource.Id.noAnswer);
            noAnswer.Click += noAnswer_Click;

            return layout;
        }



        void yesAnswer_Click(object sender, EventArgs e)
        {
            if (Settings.LocaleLanguage == "en")
            {
                Toast.MakeText(Activity, "Yes/ya", ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(Activity, "Yes/Ya", ToastLength.Short).Show();
            }

            // "1" is the stored form of yes, and PostSFAsync turns it into "Y" when sending. Index
            // must lie within lstQuestion or this throws.
            lstQuestion[index].Jawapan = "1";
            // Setting both backgrounds on each tap keeps exactly one of the two buttons in the
            // active style.
            yesAnswer.SetBackgroundResource(Resource.Drawable.rounded_corner_btn_active);
            noAnswer.SetBackgroundResource(Resource.Drawable.rounded_corner_btn);
        }

        void noAnswer_Click(object sender, EventArgs e)
        {
            if (Settings.LocaleLanguage == "en")
            {
                Toast.MakeText(Activity, "No/Tidak", ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(Activity, "No/Tidak", ToastLength.Short).Show();
            }
            // "2" is the stored form of no and is sent as "N".
            lstQuestion[index].Jawapan = "2";

            yesAnswer.SetBackgroundResource(Resource.Drawable.rounded_corner_btn);
            noAnswer.SetBackgroundResource(Resource.Drawable.rounded_corner_btn_active);
        }

        async void Sbmt_Click(object sender, EventArgs e)
        {
            // "-1" marks an unanswered question. Only the question at index is checked here, not
            // the other entries in the list.
            if (lstQuestion[index].Jawapan == "-1")
            {
                if(Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please give your expression.", ToastLength.Short).Show();

                }
                else
                {
                    Toast.MakeText(Activity, "Sila beri ungkapan anda.", ToastLength.Short).Show();

                }
                sbmt.Enabled = true;
            }
            else
            {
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
                    // The dialog can't be cancelled, so the user can't act while the post runs.
                    Android.App.ProgressDialog progress = new Android.App.ProgressDialog(Activity);
                    progress.Indeterminate = true;
                    progress.SetProgressStyle(Android.App.ProgressDialogStyle.Spinner);
                    progress.SetMessage("Loading... Please wait...");
                    progress.SetCancelable(false); // disable dismiss by tapping outside of the dialog
                    progress.Show();

                    string msg;
                    // An exception from the post, such as a network error or a duplicate key,
                    // gives the same message as a non-Created reply.
                    try
                    {
                        msg = await PostSFAsync();
                    }
                    catch (System.Exception)
                    {
                        msg = "Failed to submit feedback.";
                    }
                    // Whatever the outcome, the flow continues to HomeMain, so a failed submission
                    // also leaves the feedback screens.
                    progress.Hide();
                    Toast.MakeText(Activity, msg, ToastLength.Long).Show();

                    // The whole back stack is popped before HomeMain replaces the content. That way
                    // Back cannot return into the feedback flow.
                    FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    HomeMain frag = new HomeMain();
                    transaction.Replace(Resource.Id.frame_layout, frag);
                    // No AddToBackStack here, so after the pop above HomeMain has no feedback
                    // entry under it.
                    transaction.Commit();
                }

            }

        }

        private async Task<string> PostSFAsync()
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://feedback.example//tables/CommonFeedback");


            Dictionary<string, string> data = new Dictionary<string, string>();
            // With two questions coded A and B, answered yes and no, the body is
            // {"SId":roNo,"QCD":"SF4","A":"Y","B":"N"}.
            data.Add("SId", roNo);
            data.Add("QCD", "SF4");
            // The mapping rewrites the Question objects themselves, so the list holds "Y"/"N"
            // afterwards, and any other value such as "-1" is sent unchanged. Dictionary.Add
            // throws if two questions share a Code, or if a Code is "SId" or "QCD".
            foreach (Question q in lstQuestion)
            {
                if(q.Jawapan == "1")
                {
                    q.Jawapan = "Y";
                }
                 if (q.Jawapan == "2")
                {
                    q.Jawapan = "N";
                }
                data.Add(q.Code, q.Jawapan);
            }
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress) { Content = content };

            // Default headers set before SendAsync apply to this request even though it was built
            // earlier.
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");
            HttpResponseMessage response = await client.SendAsync(request);
            // Only 201 Created counts as success, so a 200 reply is reported as a failure.
            if (response.StatusCode.Equals(HttpStatusCode.Created))
            {
                return "Thanks for feedback";
            }
            else
            {
                return "Failed to submit feedback.";
            }
        }

        /// <summary>
        /// The back button and the system back key both reopen ServiceExp1 at index 4 with the
        /// current answers and the RO number, so choices made here are carried back.
        /// </summary>
        void Bck9_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            ServiceExp1 frag = new ServiceExp1();
            Bundle bundle = new Bundle();
            bundle.PutString("RoNo", roNo);
            bundle.PutInt("No", 4);
            bundle.PutParcelableArray("Question", lstQuestion.ToArray());

            frag.Arguments = bundle;

            transaction.Replace(Resource.Id.frame_layout, frag);
            // Back is done by pushing a new transaction rather than popping, so each trip back
            // adds one more back-stack entry.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Builds the same bundle and transaction as Bck9_Click, so the system back key and the
        /// on-screen button reach the same state.
        /// </summary>
        public void OnBackPressed()
        {
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            ServiceExp1 frag = new ServiceExp1();
            Bundle bundle = new Bundle();
            bundle.PutString("RoNo", roNo);
            bundle.PutInt("No", 4);
            bundle.PutParcelableArray("Question", lstQuestion.ToArray());

            frag.Arguments = bundle;

            transaction.Replace(Resource.Id.frame_layout, frag);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

    }
}
