/*
 * Collects a contest entrant's name, email, phone, IC number, vehicle registration number and
 * service number, pre-filling the name, email, phone and IC fields from Settings. Pressing Next
 * copies all six fields into a Bundle and checks them in a fixed order. On the first empty field
 * it shows a toast in English, or in the other language for any other LocaleLanguage, and stops.
 * Only when all six are present does it replace the container with Contest2 and push that step
 * onto the back stack. Back clears the stack and shows HomeMain.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using WELVONOR.Net.Helpers;
using Android.Widget;
using WELVONOR.Droid;

namespace WELVONOR.Fragments
{
    public class Contest : AndroidX.Fragment.App.Fragment, IBackButtonListener
    {
        View view;

        /// <summary>
        /// The six inputs are read only when Next is pressed, so any edits the user makes after
        /// pre-filling are what get passed on.
        /// </summary>
        EditText txtName, txtEmail, txtPhone, txticNo, txtRegNo, txtRoNo;
        Button nextContest;

        string name, email, phone, icNo, regNo, roNo;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false because the fragment manager adds the returned view
            // to the container itself.
            view = inflater.Inflate(Resource.Layout.contest_fragment, container, false);

            txtName = view.FindViewById<EditText>(Resource.Id.txtContestName);
            txtEmail = view.FindViewById<EditText>(Resource.Id.txtContestEmail);
            txtPhone = view.FindViewById<EditText>(Resource.Id.txtContestPhone);
            txticNo = view.FindViewById<EditText>(Resource.Id.txtContestNric);
            txtRegNo = view.FindViewById<EditText>(Resource.Id.txtContestRegNo);
            txtRoNo = view.FindViewById<EditText>(Resource.Id.txtContestRONo);

            if (Settings.UserPhone.Length > 0)
                txticNo.Text = Settings.UsericNo.ToString();

            // Each pre-fill runs only when the stored value has a length above zero, so an empty
            // setting leaves the layout's default text in place.
            if (Settings.UserPhone.Length > 0)
                txtPhone.Text = Settings.UserPhone.ToString();

            if (Settings.UserEmail.Length > 0)
                txtEmail.Text = Settings.UserEmail.ToString();

            if (Settings.UserName.Length > 0)
                txtName.Text = Settings.UserName.ToString();

            nextContest = view.FindViewById<Button>(Resource.Id.btnContestNext);
            // The handler is attached on every OnCreateView, to the button found in the newly
            // inflated view.
            nextContest.Click += NextContest_Click;

            return view;
        }

        private void NextContest_Click(object sender, System.EventArgs e)
        {
            // The transaction is begun here but committed only at the end, after every check
            // passes; an early return leaves it uncommitted, so nothing changes on screen.
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            WELVONOR.Fragments.Contest2 fragmentContest2 = new WELVONOR.Fragments.Contest2();

            // Contest2 receives the six values under the keys name, email, phone, icNo, regNo and
            // roNo, so the receiving fragment has to read them under these same keys.
            Bundle bundle = new Bundle();

            bundle.PutString("name", txtName.Text);
            bundle.PutString("email", txtEmail.Text);
            bundle.PutString("phone", txtPhone.Text);
            bundle.PutString("icNo", txticNo.Text);
            bundle.PutString("regNo", txtRegNo.Text);
            bundle.PutString("roNo", txtRoNo.Text);

            fragmentContest2.Arguments = bundle;

            string _name = txtName.Text;
            string _email = txtEmail.Text;
            string _phone = txtPhone.Text;
            string _icNo = txticNo.Text;
            string _regNo = txtRegNo.Text;
            string _roNo = txtRoNo.Text;

            // Checks run in field order and stop at the first empty value, so with both email and
            // phone empty only the email message appears. IsNullOrEmpty does not trim, so a value
            // made only of spaces passes.
            if (string.IsNullOrEmpty(_name))
            {
                // Any LocaleLanguage other than exactly "en" gets the second message.
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Name is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Nama ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (string.IsNullOrEmpty(_email))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Email is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "E-mel ini wajib diisi", ToastLength.Short).Show();
                }

                return;
            }
            if (string.IsNullOrEmpty(_phone))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Phone number is mandatory", ToastLength.Short).Show();

                }
                else
                {
                    Toast.MakeText(Activity, "No tel wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (string.IsNullOrEmpty(_icNo))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Ic Number is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "No Kad Pengenalan ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (string.IsNullOrEmpty(_regNo))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Car Registration Number is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "No Pendaftaran Kenderaan ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }
            if (string.IsNullOrEmpty(_roNo))
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Service Number is mandatory", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Activity, "Nombor Servis ini wajib diisi", ToastLength.Short).Show();
                }
                return;
            }

            // AddToBackStack lets Back return to this form. The entry has no name, so it is
            // removed only by an inclusive pop or by popping step by step.
            transaction.Replace(Resource.Id.fragment_container, fragmentContest2);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        public void OnBackPressed()
        {
            // One inclusive pop with no name clears every back-stack entry.
            FragmentManager.PopBackStack(null, FragmentManager.PopBackStackInclusive);

            // HomeMain is shown without a back-stack entry, so after the clear above there is
            // nothing in this stack to return to from it.
            FragmentTransaction transaction = FragmentManager.BeginTransaction();
            HomeMain fragmentHome = new HomeMain();
            transaction.Replace(Resource.Id.fragment_container, fragmentHome);
            transaction.Commit();
        }
    }
}
