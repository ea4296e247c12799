/*
 * Steps through a yes/no survey with one fragment per question. Every screen receives the RO
 * number, its own index and the whole question list. It writes its answer into that list and
 * passes the list on to the next or previous screen, so answers survive moving back and forth.
 * Only a screen opened without the list fetches the questions over HTTP; later screens read them
 * from their arguments. A question counts as unanswered while its Jawapan is "-1", and Next
 * refuses to move on until that changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Newtonsoft.Json.Linq;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// One yes/no question of the service-experience survey, at index "No". Without a "Question"
    /// argument it loads the questions first. Next opens the following question, and after the
    /// last one here, ServiceExp10 with the answers.
    /// </summary>
    public class ServiceExp1 : Fragment, IBackButtonListener
    {
        /// <summary>
        /// The survey's questions with their answers; this same list goes into every screen this
        /// one opens.
        /// </summary>
        private List<Question> lstQuestion;
        /// <summary>
        /// Zero-based position of the shown question, taken from the "No" argument.
        /// </summary>
        private int index;
        private string roNo;
        private Button yesAnswer, noAnswer;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            roNo = Arguments.GetString("RoNo");
            index = Arguments.GetInt("No");
            var parcelables = Arguments.GetParcelableArray("Question");
            // The array's items must be Question objects, because Cast throws on any other
            // parcelable type.
            lstQuestion = parcelables == null ? GetQuestions() : parcelables.Cast<Question>().ToList();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View layout = inflater.Inflate(Resource.Layout.ServiceExp1, container, false);

            yesAnswer = layout.FindViewById<Button>(Resource.Id.yesAnswer);
            noAnswer = layout.FindViewById<Button>(Resource.Id.noAnswer);
            var next = layout.FindViewById<Button>(Resource.Id.btn_expNext);
            layout.FindViewById<Button>(Resource.Id.btn_expBack).Click += delegate { OnBackPressed(); };

            // The last question belongs to ServiceExp10, so at least two are needed.
            if (lstQuestion.Count < 2 || index >= lstQuestion.Count)
            {
                Toast.MakeText(Activity, "Failed to load questions.", ToastLength.Short).Show();
                // No click handlers are attached on this path, so nothing here ever reads
                // lstQuestion[index] for a missing question.
                next.Enabled = yesAnswer.Enabled = noAnswer.Enabled = false;
                return layout;
            }

            layout.FindViewById<TextView>(Resource.Id.txtQuestion).Text = lstQuestion[index].Text;
            yesAnswer.Click += delegate { Answer("1"); };
            noAnswer.Click += delegate { Answer("2"); };
            next.Click += Next_Click;
            // Returning to an answered question re-applies its stored answer, so the matching
            // button is highlighted again.
            if (lstQuestion[index].Jawapan != "-1")
                Answer(lstQuestion[index].Jawapan);

            return layout;
        }

        /// <summary>
        /// "1" is yes and "2" is no, as ServiceExp10 expects.
        /// </summary>
        private void Answer(string answer)
        {
            // The answer is written into the shared list itself, so it travels with the list to
            // the next screen.
            lstQuestion[index].Jawapan = answer;
            yesAnswer.SetBackgroundResource(answer == "1" ? Resource.Drawable.rounded_corner_btn_active : Resource.Drawable.rounded_corner_btn);
            noAnswer.SetBackgroundResource(answer == "2" ? Resource.Drawable.rounded_corner_btn_active : Resource.Drawable.rounded_corner_btn);
        }

        private void Next_Click(object sender, EventArgs e)
        {
            if (lstQuestion[index].Jawapan == "-1")
            {
                if (Settings.LocaleLanguage == "en")
                    Toast.MakeText(Activity, "Please give your expression.", ToastLength.Short).Show();
                else
                    Toast.MakeText(Activity, "Sila beri ungkapan anda.", ToastLength.Short).Show();
                return;
            }
            // Example with five questions (indices 0 to 4): from index 2, no is 3 and another
            // ServiceExp1 opens. From index 3, no is 4, the last index, so ServiceExp10 opens. Min
            // keeps no at 4 even from index 4.
            int no = Math.Min(index + 1, lstQuestion.Count - 1);
            Open(no == lstQuestion.Count - 1 ? new ServiceExp10() : new ServiceExp1(), no);
        }

        private void Open(Fragment frag, int no)
        {
            Bundle bundle = new Bundle();
            bundle.PutString("RoNo", roNo);
            bundle.PutInt("No", no);
            // The whole list, answers included, goes into the bundle, and the receiving screen's
            // OnCreate reads it back from "Question".
            bundle.PutParcelableArray("Question", lstQuestion.ToArray());
            frag.Arguments = bundle;

            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.frame_layout, frag);
            // Every step is pushed onto the back stack, so the system Back pops to whichever
            // screen opened this one.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// The previous question keeps the answers given so far; from the first one, Back returns
        /// to the RO number screen.
        /// </summary>
        public void OnBackPressed()
        {
            // Going back pushes a new screen for index - 1 rather than popping, so the back stack
            // grows with every move in either direction.
            if (index > 0)
                Open(new ServiceExp1(), index - 1);
            else
                FragmentManager.PopBackStack();
        }

        /// <summary>
        /// The survey's questions (code and text) from the feedback service, all unanswered ("-1").
        /// An empty list on failure.
        /// </summary>
        private List<Question> GetQuestions()
        {
            var questions = new List<Question>();
            try
            {
                var client = new HttpClient();
                client.BaseAddress = new Uri("https://feedback.example//tables/Question?QCD=SF4");
                var request = new HttpRequestMessage(HttpMethod.Get, client.BaseAddress);
                client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                // The request asks for JSON and sends a fixed API version header.
                client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

                // .Result waits for the reply on the calling thread, so OnCreate does not return
                // until the questions have arrived or the call has failed.
                var response = client.SendAsync(request).Result;
                if (response.IsSuccessStatusCode)
                {
                    foreach (var q in JArray.Parse(response.Content.ReadAsStringAsync().Result))
                    {
                        questions.Add(new Question { Code = (string)q["Code"], Text = (string)q["Text"], Jawapan = "-1" });
                    }
                }
            }
            catch (Exception)
            {
            }
            return questions;
        }
    }
}
