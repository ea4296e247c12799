/*
 * Collects a feedback form (name, email, phone, car registration number, comment and a terms
 * checkbox) and posts it as JSON to a remote feedback table. OnCreateView inflates the form, fills
 * in contact fields from saved Settings, and wires up the checkbox and submit button. On submit,
 * btnSubmit_Click checks the fields in a fixed order and stops at the first problem with a toast
 * in English or Malay, chosen by Settings.LocaleLanguage. It then checks connectivity, shows a
 * blocking spinner and awaits PostGFAsync. Whatever the result, it shows the returned text, clears
 * the back stack and shows HomeMain.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Text;
using WELVONOR.Net.Services;
using WELVONOR.Net.Helpers;
using Xamarin.Essentials;
using Android.App;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net;
using System.Threading.Tasks;

namespace WELVONOR.Fragments
{
    public class HelpForm: AndroidX.Fragment.App.Fragment
    {
        View view;
        EditText txtName, txtEmail, txtPhone, txtRegNo, txtComment;
        Button btnSubmit;
        CheckBox checkbox;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your fragment here
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,Bundle savedInstanceState)
        {
            view= inflater.Inflate(Resource.Layout.generalform, container,false);

            btnSubmit = view.FindViewById<Button>(Resource.Id.buttonsubmit);
            btnSubmit.Click += btnSubmit_Click;

           

            txtName= view.FindViewById<EditText>(Resource.Id.editTextPersonName);
            txtEmail = view.FindViewById<EditText>(Resource.Id.editTextEmailAddress);
            txtPhone = view.FindViewById<EditText>(Resource.Id.editTextPhonel);
            txtRegNo = view.FindViewById<EditText>(Resource.Id.editTextCarReg);
            txtComment = view.FindViewById<EditText>(Resource.Id.editTextEnterComment);

            // Each contact field is filled in only when its saved value is non-empty; otherwise
            // the layout's own text stays. The user can still edit filled-in text before
            // submitting.
            if (Settings.UserPhone.Length > 0)
            {
                txtPhone.Text = Settings.UserPhone;
            }
            if (Settings.UserEmail.Length > 0)
            {
                txtEmail.Text = Settings.UserEmail;
            }
            if (Settings.UserName.Length > 0)
            {
                txtName.Text = Settings.UserName;
            }

            checkbox = view.FindViewById<CheckBox>(Resource.Id.checkBoxTerms);
            // This toast only reacts to toggling the box. btnSubmit_Click checks the box again and
            // refuses to send while it is unchecked.
            checkbox.Click += delegate
            {
                if (checkbox.Checked)
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Agreed with term & condition.", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                    }
                }
                else
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(Activity, "Please agree with term & condition.", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(Activity, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                    }
                }

            };

            return view;
        }

        /// <summary>
        /// Only the first failing rule is reported, in the order name, email, phone, registration,
        /// comment, terms. For example, with the name filled but email and phone empty, only the
        /// email message appears. The checks look only for empty strings, so whitespace or a badly
        /// formed email passes.
        /// </summary>
        private async void btnSubmit_Click(object sender, EventArgs e)
        {
            string name = txtName.Text;
            string email = txtEmail.Text;
            string phone = txtPhone.Text;
            string regno = txtRegNo.Text;
            string comment = txtComment.Text;

            if (string.IsNullOrEmpty(name))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter full name", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nama penuh", ToastLength.Short).Show();
                }
                btnSubmit.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(email))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter email", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan e-mel", ToastLength.Short).Show();
                }
                btnSubmit.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(phone))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter phone number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nombor telefon", ToastLength.Short).Show();
                }
                btnSubmit.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(regno))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter car registered number", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan nombor pendaftaran kenderaan", ToastLength.Short).Show();
                }
                btnSubmit.Enabled = true;
                return;
            }
            else if (string.IsNullOrEmpty(comment))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please enter comment", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila masukkan komen", ToastLength.Short).Show();
                }
                btnSubmit.Enabled = true;
                return;
            }
            else if (!checkbox.Checked)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please agree with term & condition.", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();
                }

                return;
            }
            else
            {
                // Connectivity is checked only after validation passes, so an offline user still
                // sees field errors first. When offline, no spinner is shown and the form stays on
                // screen.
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
                    return;
                }

                // This spinner cannot be cancelled and stays until Hide below, covering the form
                // while the request is awaited.
                ProgressDialog progress = new ProgressDialog(Activity);
                progress.Indeterminate = true;
                progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                progress.SetMessage("Loading... Please wait...");
                progress.SetCancelable(false); // disable dismiss by tapping outside of the dialog
                progress.Show();

                string getresult;
                // Any exception from the request, such as a DNS or socket failure, becomes the
                // same message as a rejected response, so the steps below always run.
                try
                {
                    // The outlet code is sent as an empty string, since this form has no outlet
                    // field.
                    getresult = await PostGFAsync(txtName.Text, txtPhone.Text,txtEmail.Text,txtRegNo.Text,"",txtComment.Text);
                }
                catch (Exception)
                {
                    getresult = "Failed to submit feedback.";
                }
                progress.Hide();
                Toast.MakeText(Activity, getresult, ToastLength.Long).Show();

                // Pops every back-stack entry, including the Help to HelpForm step. The HomeMain
                // replacement is not added back, so Back cannot reopen a submitted form. This
                // happens on success and failure alike.
                FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

                AndroidX.Fragment.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                HomeMain fragmentOne = new HomeMain();
                transaction.Replace(Resource.Id.frame_layout, fragmentOne);
                transaction.Commit();
            }
        }


        /// <summary>
        /// Sends one POST with a flat JSON body of six string fields and turns the reply into a
        /// message for the user. 201 Created gives the thanks text; any other status gives the
        /// failure text. A new HttpClient is built on each call, so the default headers below are
        /// added once per client.
        /// </summary>
        private async Task<String> PostGFAsync(string name, string phone, string email, string regno, string outlet, string comment)
        {
            HttpClient client = new HttpClient();

            // The same URI is also the request target of the HttpRequestMessage below, so this is
            // the address posted to.
            client.BaseAddress = new Uri("https://carservice-api.example//tables/GeneralFeedback");
            Dictionary<string, string> form = new Dictionary<string, string>();

            form.Add("name", name);
            form.Add("phoneNo", phone);
            form.Add("email", email);
            form.Add("regNo", regno);
            form.Add("outletCode", outlet);
            form.Add("comment", comment);

            // A Dictionary<string, string> serializes as a plain JSON object. For example, a name
            // of A gives "name":"A", and the empty outlet gives "outletCode":"".
            var json = JsonConvert.SerializeObject(form);

            var content = new StringContent(json, Encoding.UTF8, "application/json");

            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress);
            request.Content = content;

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // Azure Mobile Apps servers read ZUMO-API-VERSION to choose the protocol version for
            // the request.
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            HttpResponseMessage response = await client.SendAsync(request);

            // Only 201 counts as success, so a server answering 200 OK still produces the failure
            // message. ServiceBook4 checks for 200 instead.
            if (response.StatusCode.Equals(HttpStatusCode.Created))
            {
                return "Thanks for feedback";
            }
            else
            {
                return "Failed to submit feedback.";
            }
        }
    }
}
