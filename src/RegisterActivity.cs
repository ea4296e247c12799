/*
 * Runs the sign-up screen. OnCreate wires the register button, terms link, sign-in link and terms
 * checkbox. Register_Click checks connectivity and shows a blocking spinner. It then checks the
 * form fields in a fixed order, stops at the first failure with a localized toast, and posts the
 * form through PostRegisterAsync. The JSON reply decides the outcome: success opens LoginActivity
 * and closes this screen, and failure shows the service's message. All user messages follow
 * Settings.LocaleLanguage: "en" gives English and any other value gives the other language.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Net.Http;
using WELVONOR.Data;
using WELVONOR.Helpers;
using Newtonsoft.Json.Linq;
using Android.Content;
using System.Net.Http.Headers;
using System.Collections.Generic;
using WELVONOR.Net.Helpers;

using Android.Graphics;

namespace WELVONOR
{
    /// <summary>
    /// With SingleTop, launching this activity while it is already on top of the stack reuses that
    /// instance instead of creating another.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/Icon", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class RegisterActivity : BaseActivity
    {
        /// <summary>
        /// These controls are kept in fields because Register_Click reads the checkbox and
        /// re-enables the button.
        /// </summary>
        private Button btnRegister;
        private CheckBox checkbox;
        private TextView termsSignUp;

        /// <summary>
        /// This layout resource is supplied through the base class's LayoutResource member.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.activity_register;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            btnRegister = FindViewById<Button>(Resource.Id.buttonSignUpRegister);
            btnRegister.Click += Register_Click;

            termsSignUp = FindViewById<TextView>(Resource.Id.termsSignUp);
            termsSignUp.Click += TermsSignUp_Click;

            var login = FindViewById<TextView>(Resource.Id.signIn);
            login.Click += SignIn_Click;

            checkbox = FindViewById<CheckBox>(Resource.Id.chkTnc);
            // The checkbox click only shows a toast for its new state; the terms requirement is
            // enforced later in Register_Click.
            checkbox.Click += delegate
            {
                if (checkbox.Checked == true)
                {
                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(this, "Agreed with term & condition.", ToastLength.Short).Show();

                    }
                    else
                    {
                        Toast.MakeText(this, "Bersetuju dengan terma dan syarat.", ToastLength.Short).Show();

                    }
                }
                else
                {

                    if (Settings.LocaleLanguage == "en")
                    {
                        Toast.MakeText(this, "Please agree with term & condition.", ToastLength.Short).Show();

                    }
                    else
                    {
                        Toast.MakeText(this, "Sila bersetuju dengan terma dan syarat.", ToastLength.Short).Show();

                    }
                }
            };
        }

        private void SignIn_Click(object sender, EventArgs e)
        {
            // Starts LoginActivity on top of this one without finishing it.
            StartActivity(typeof(LoginActivity));
        }

        /// <summary>
        /// Shows the terms text from the termConSignup string resource in a dialog with a fixed
        /// English title and an OK button.
        /// </summary>
        private void TermsSignUp_Click(object sender, EventArgs e)
        {
            View view = this.LayoutInflater.Inflate(Resource.Layout.AlertDialogTerms, null);
            view.FindViewById<TextView>(Resource.Id.textView2)
                .SetText(Resource.String.termConSignup);

            AndroidX.AppCompat.App.AlertDialog.Builder alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
            alertDialog.SetView(view);
            alertDialog.SetTitle("Terms and Conditions");
            alertDialog.SetNeutralButton("OK", delegate
            {
                alertDialog.Dispose();
            });
            alertDialog.Create().Show();
        }

        private async void Register_Click(object sender, EventArgs e)
        {
            // Only the Internet access state lets registration proceed. Local, constrained, none
            // and unknown all stop here, before the spinner appears.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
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

            // The dialog cannot be cancelled by the user, so each exit path below hides it itself.
            Android.App.ProgressDialog progress = new Android.App.ProgressDialog(this);
            progress.Indeterminate = true;
            progress.SetProgressStyle(Android.App.ProgressDialogStyle.Spinner);
            progress.SetMessage("Loading... Please wait...");
            progress.SetCancelable(false);
            progress.Show();

            // Fields are read at click time, so any edits made since the last attempt are picked
            // up.
            var etName = FindViewById<EditText>(Resource.Id.etname);
            var etIC = FindViewById<EditText>(Resource.Id.etic);
            var etEmail = FindViewById<EditText>(Resource.Id.etemail);
            var etMobil = FindViewById<EditText>(Resource.Id.etmobilno);
            var etPassword = FindViewById<EditText>(Resource.Id.etpassword);
            var etConfPassword = FindViewById<EditText>(Resource.Id.etconfpassword);

            var user = etName.Text;
            var ic = etIC.Text;
            var email = etEmail.Text;
            var mobileno = etMobil.Text;
            var password = etPassword.Text;
            var confpassword = etConfPassword.Text;

            // Checks run in a fixed order: name, IC, email present, email format, mobile,
            // password, confirm password, match, and then the terms box. The first failure hides
            // the spinner, shows its toast and returns, so only one message appears at a time.
            // IsNullOrEmpty lets whitespace-only input through.
            if (string.IsNullOrEmpty(user))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter username", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan nama pengguna", ToastLength.Long).Show();

                }
                btnRegister.Enabled = true;
                return;
            }
           
            else if (string.IsNullOrEmpty(ic))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter ic number", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan no. kad pengenalan", ToastLength.Long).Show();

                }
                btnRegister.Enabled = true;
                return;
            }
            
            else if (string.IsNullOrEmpty(email))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter email", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan e-mel", ToastLength.Short).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (!Validation.isValidEmail(email))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter valid email", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan e-mel yang sah", ToastLength.Short).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (string.IsNullOrEmpty(mobileno))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter phone number", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan no. tel", ToastLength.Short).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (string.IsNullOrEmpty(password))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter password", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan kata laluan", ToastLength.Short).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (string.IsNullOrEmpty(confpassword))
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please enter confirm password", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila masukkan kata laluan yang sah", ToastLength.Long).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (password != confpassword)
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Confirm password is not match", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Kata laluan tidak padan", ToastLength.Long).Show();

                }
                btnRegister.Enabled = true;
                return;
            }

            else if (checkbox.Checked == false)
            {
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Please agree with term & conditions", ToastLength.Long).Show();

                }
                else
                {
                    Toast.MakeText(this, "Sila bersetuju dengan terma dan syarat", ToastLength.Long).Show();

                }
                return;
            }

            // The confirm password is sent too, so the service can run its own match check.
            // The reply must be a JSON object with a boolean "status"; when status is false,
            // "messages" is shown in the toast. No reply, or one that cannot be read, hides the
            // spinner and gives the connection message.
            JObject results;
            bool status;
            try
            {
                results = JObject.Parse(await PostRegisterAsync(user, ic, email, mobileno, password, confpassword));
                status = (bool)results["status"];
            }
            catch (Exception)
            {
                progress.Hide();
                Toast.MakeText(this, Settings.LocaleLanguage == "en" ? "Please check your internet connection.." : "Sila semak sambungan internet anda..", ToastLength.Short).Show();
                return;
            }
            // On success, LoginActivity is started with ClearTop, so if it is already in the task,
            // the activities above it are removed. Finish then closes this screen.
            if (status)
            {
                btnRegister.Enabled = true;

                var intent = new Intent(this, typeof(LoginActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
                progress.Hide();
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(this, "Registration Success, please check your email.", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this, "Berjaya mendaftar, sila semak e-mel anda.", ToastLength.Long).Show();
                }
                Finish();
            }
            else
            {

                // On failure, the service's "messages" value is shown as it stands, whatever the
                // locale setting.
                progress.Hide();
                Toast.MakeText(this, (string)results["messages"], ToastLength.Long).Show();
                btnRegister.Enabled = true;
            }
        }

        /// <summary>
        /// Posts the six form fields and returns the raw reply body. A new HttpClient is built for
        /// each call with a three-minute timeout. A timeout or network failure surfaces as an
        /// exception in the caller's catch block.
        /// </summary>
        private async System.Threading.Tasks.Task<string> PostRegisterAsync(string username, string icno, string email, string phone, string password, string confirmpassword)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri("https://registration-service.example//api/register");
            client.Timeout = TimeSpan.FromMinutes(3);

            // FormUrlEncodedContent sends these pairs as an application/x-www-form-urlencoded
            // body, in the order added.
            var keyValues = new List<KeyValuePair<string, string>>();
            keyValues.Add(new KeyValuePair<string, string>("username", username));
            keyValues.Add(new KeyValuePair<string, string>("icno", icno));
            keyValues.Add(new KeyValuePair<string, string>("email", email));
            keyValues.Add(new KeyValuePair<string, string>("phoneno", phone));
            keyValues.Add(new KeyValuePair<string, string>("password", password));
            keyValues.Add(new KeyValuePair<string, string>("confirmpassword", confirmpassword));

            // The request targets BaseAddress itself, with no relative path added.
            var request = new HttpRequestMessage(HttpMethod.Post, client.BaseAddress)
            {
                Content = new FormUrlEncodedContent(keyValues)
            };

            // These headers are set on the client before SendAsync, so they go with the request.
            // They ask for a JSON reply and add the version header.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            client.DefaultRequestHeaders.Add("ZUMO-API-VERSION", "2.0.0");

            var response = await client.SendAsync(request);

            // The body is returned whatever the status, so an error reply's message reaches the
            // caller.
            return await response.Content.ReadAsStringAsync();
        }

    }
}
