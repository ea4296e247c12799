/*
 * Takes the three ways into a test-drive request, the home button, the quick button and a model
 * page, and checks each step's checks and the SalesInquiry row that is posted. Home starts signed
 * in or anonymous, DateTimeAndSubmit fills the date, time and comment steps and submits, and
 * Posted finds the posted row by its comment. Posted uses Single on the comment, so each test
 * gives a comment of its own to keep its row apart from the others'.
 */
using System;
using System.Linq;
using Xunit;

namespace WELVONOR.Tests
{
    public class TestDriveTests
    {
        /// <summary>
        /// Set once per run; the submitted dates and the appointmentDate checked in Posted both use
        /// it.
        /// </summary>
        static readonly DateTime Tomorrow = DateTime.Today.AddDays(1);

        // Home, skipping sign-in or as the registered user of testdata.json.
        static Phone Home(bool signIn = false)
        {
            var phone = new Phone();
            phone.Do("tap skip");
            // The signed-in user is the one whose name, phone and email are later expected
            // prefilled in step 2.
            if (signIn) phone.Do("type EdtEmail hafiz@example.com", "type EdtPassword Drive123", "tap loginButton");
            else phone.Do("tap skipButton");
            return phone;
        }

        // Steps 2 and 3 as a user goes through them; returns what the screen shows after Submit.
        static string DateTimeAndSubmit(Phone phone, string comment)
        {
            // "'date 'yyyy M d" gives the word date and an unpadded year, month and day; the terms
            // box is ticked before submit, so this path succeeds unless an earlier field is empty.
            return phone.Do("tap edittext_fragment_date_picker_date", Tomorrow.ToString("'date 'yyyy M d"), "tap time_et", "time 10 30",
                "type ED_comment " + comment, "tap btn_nxtCD2", "check v2_tc_checkbox_welvonor", "tap form4_btn_submit1", "screen");
        }

        static Newtonsoft.Json.Linq.JObject Posted(string comment)
        {
            // Single fails when no row or more than one row has this comment.
            var row = Phone.Backend.Store.Rows("SalesInquiry").Single(r => Backend.Store.Get(r, "comments") == comment);
            // The tomorrow date and the 10:30 picked are joined as "yyyy-MM-ddT10:30:00".
            Assert.Equal(Tomorrow.ToString("yyyy-MM-dd") + "T10:30:00", Backend.Store.Get(row, "appointmentDate"));
            return row;
        }

        static void AssertPosted(Newtonsoft.Json.Linq.JObject row, string model, string outlet, string name, string email, string phone)
        {
            // Values are compared in key order: model, outlet, name, email, phone.
            Assert.Equal(new[] { model, outlet, name, email, phone },
                new[] { "model", "outlet", "name", "email", "phone" }.Select(k => Backend.Store.Get(row, k)));
        }

        [Fact]
        public void HomeTestDriveButtonGoesStepByStepAndPostsTheRequest()
        {
            var phone = Home(signIn: true);
            // The first Next has no model, the second no outlet, and the third reaches step 2 with
            // the signed-in user's details filled in.
            var screen = phone.Do("tap imgBack_cda", "tap btnNextCustDetails", "pick spinner 4", "pick spinnerstate 2", "pick spinnercity 2",
                "tap btnNextCustDetails", "pick spinneroutlet 1", "tap btnNextCustDetails", "screen");
            Assert.Contains("[toast] Model is mandatory", screen);
            Assert.Contains("[toast] Outlet is mandatory", screen);
            Assert.Contains("fragment CustomerDetailsForm2 in frame_layout", screen);
            Assert.Contains("ED_name EditText \"Hafiz Rahman\"", screen);
            Assert.Contains("ED_hp EditText \"0197654321\"", screen);
            Assert.Contains("ED_email EditText \"hafiz@example.com\"", screen);

            // Back from step 2 returns to step 1, whose choices are then made again.
            Assert.Contains("fragment CustomerDetailsForm1 in frame_layout", phone.Do("tap btn_cdbck", "screen"));
            phone.Do("pick spinner 4", "pick spinnerstate 2", "pick spinnercity 2", "pick spinneroutlet 1", "tap btnNextCustDetails");
            // Submitting without the box ticked gives a toast, the footer opens the terms dialog,
            // and the screen is read before OK closes it.
            screen = phone.Do("tap edittext_fragment_date_picker_date", Tomorrow.ToString("'date 'yyyy M d"), "tap time_et", "time 10 30",
                "tap btn_nxtCD2", "tap form4_btn_submit1", "tap v2_tc_footer", "screen", "dialog OK");
            Assert.Contains("CDFoutletname TextView \"Shah Alam Auto Centre\"", screen);
            Assert.Contains("[toast] Please agree with term & condition.", screen);
            Assert.Contains("[dialog] Term and Condition", screen);
            // Back from the last step returns to step 2.
            Assert.Contains("fragment CustomerDetailsForm2 in frame_layout", phone.Do("tap form24_btn_backFromForm31", "screen"));

            screen = DateTimeAndSubmit(phone, "Home way");
            Assert.Contains("[toast] Success", screen);
            Assert.Contains("fragment HomeMain in frame_layout", screen);
            // menu home here shows the drawer opened.
            Assert.Contains("drawer-open", phone.Do("menu home", "screen"));
            AssertPosted(Posted("Home way"), "SAGA", "OUT001", "Hafiz Rahman", "hafiz@example.com", "0197654321");
        }

        [Fact]
        public void QuickTestDriveButtonPostsTheRequest()
        {
            var phone = Home();
            phone.Do("tap imgBack_si", "pick SelectModel 1", "pick SelectState 1", "pick SelectCity 1", "pick SelectOutlet 1", "tap NxtTD");
            // Without sign-in step 2 starts blank, so Next is refused for the name; 20:00 lies
            // inside this form's time range.
            Assert.Contains("[toast] Please enter fullname", phone.Do("tap edittext_fragment_date_picker_date", Tomorrow.ToString("'date 'yyyy M d"),
                "tap time_et", "time 20 0", "tap btn_nxtCD2"));
            phone.Do("type ED_name Mei Ling", "type ED_email mei@example.com", "type ED_hp 0161112222");
            var screen = DateTimeAndSubmit(phone, "Quick way");
            Assert.Contains("[toast] Success", screen);
            Assert.Contains("fragment HomeMain in frame_layout", screen);
            AssertPosted(Posted("Quick way"), "PERSONA", "OUT002", "Mei Ling", "mei@example.com", "0161112222");
        }

        [Fact]
        public void ModelPageTestDriveButtonPostsTheRequest()
        {
            var phone = Home();
            // Model 3 is opened from the list and its dialog dismissed with Later before the
            // test-drive button is tapped.
            var screen = phone.Do("menu modelItem", "tap lvModel 3", "dialog Later", "tap personaTD", "screen");
            Assert.Contains("fragment Testdrive in frame_layout", screen);
            phone.Do("pick TDModel 4", "pick TDState 1", "pick TDCity 1", "pick TDOutlet 1", "tap btn_NxtTd",
                "type ED_name Raju", "type ED_email raju@example.com", "type ED_hp 0170001111");
            screen = DateTimeAndSubmit(phone, "Model page way");
            Assert.Contains("[toast] Success", screen);
            AssertPosted(Posted("Model page way"), "X70", "OUT004", "Raju", "raju@example.com", "0170001111");
        }

        [Fact]
        public void OnlyCarsWithValidRoadTaxAreOffered()
        {
            var phone = Home();
            var quick = phone.Do("tap imgBack_si", "screen");
            var fromModelPage = phone.Do("menu modelItem", "tap lvModel 2", "dialog Later", "tap imgTDrive8", "screen");
            // The quick form and the model page offer the same model list.
            foreach (var screen in new[] { quick, fromModelPage })
            {
                Assert.Contains("\"SAGA\"", screen);
                Assert.Contains("\"X70\"", screen);
                Assert.DoesNotContain("\"IRIZ\"", screen);
                Assert.DoesNotContain("\"EXORA\"", screen);
            }
        }

        [Fact]
        public void TimeOutsideEightToEightIsRefusedAndNotKept()
        {
            var phone = Home();
            phone.Do("tap imgBack_cda", "pick spinner 4", "pick spinnerstate 2", "pick spinnercity 1", "pick spinneroutlet 1", "tap btnNextCustDetails",
                "tap edittext_fragment_date_picker_date");
            // Today and today+91 are refused, so this picker's window begins tomorrow, sooner than
            // the service booking's.
            Assert.Contains("date out of range", phone.Do(DateTime.Today.ToString("'date 'yyyy M d")));
            Assert.Contains("date out of range", phone.Do(DateTime.Today.AddDays(91).ToString("'date 'yyyy M d")));
            phone.Do(Tomorrow.ToString("'date 'yyyy M d"), "tap time_et");
            // 7:59 is refused and the field stays empty, and OK reopens the picker, as in service
            // booking.
            var screen = phone.Do("time 7 59", "screen");
            Assert.Contains("[dialog] Oops!", screen);
            Assert.Contains("time_et EditText \"\"", screen);
            Assert.Contains("[dialog] time", phone.Do("dialog OK"));
            // 20:01 is refused, so 20:00 is the latest time kept.
            Assert.Contains("[dialog] Oops!", phone.Do("time 20 1"));
            phone.Do("dialog OK", "time 8 0");
            Assert.Contains("time_et EditText \"08:00\"", phone.Do("screen"));
            // Refusing 21:00 and backing out of the reopened picker clears the 08:00 kept before,
            // so Next asks for a time again.
            phone.Do("tap time_et", "time 21 0", "dialog OK", "back");
            Assert.Contains("[toast] Please select time", phone.Do("tap btn_nxtCD2"));
        }

        [Fact]
        public void ChangingAChoiceClearsTheOutletChosenUnderIt()
        {
            var phone = Home();
            // A new model clears the state chosen under the old one.
            phone.Do("tap imgBack_si", "pick SelectModel 2", "pick SelectState 1", "pick SelectCity 1", "pick SelectOutlet 1", "pick SelectModel 4");
            Assert.Contains("[toast] State is mandatory", phone.Do("tap NxtTD"));

            // A new state clears the city, and below a new city clears the outlet.
            phone.Do("tap imgBack_cda", "pick spinner 4", "pick spinnerstate 2", "pick spinnercity 2", "pick spinneroutlet 1", "pick spinnerstate 1");
            Assert.Contains("[toast] City is mandatory", phone.Do("tap btnNextCustDetails"));
            phone.Do("pick spinnerstate 2", "pick spinnercity 1", "pick spinneroutlet 1", "pick spinnercity 2");
            Assert.Contains("[toast] Outlet is mandatory", phone.Do("tap btnNextCustDetails"));

            // The model page form clears its state when the model changes, like the quick form.
            phone.Do("menu modelItem", "tap lvModel 2", "dialog Later", "tap imgTDrive8", "pick TDModel 2", "pick TDState 1", "pick TDCity 1",
                "pick TDOutlet 1", "pick TDModel 4");
            Assert.Contains("[toast] State is mandatory", phone.Do("tap btn_NxtTd"));
        }
    }
}
