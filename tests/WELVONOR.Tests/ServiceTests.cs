/*
 * Drives the app's service screens through scripted Phone commands and checks the text each
 * command returns and the rows written to the backend store. Home opens a fresh phone at a drawer
 * item, Step1 fills the first booking step, Step2 fills the second and sends it, and First picks a
 * future weekday, so a test calls them in that order. Tests that add rows to the shared
 * Phone.Backend.Store do so under its Lock and take them out again in a finally block, so later
 * tests see the store as it was. Each check is a substring or regex match on toasts, dialogs,
 * fragments and view text.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WELVONOR.Tests
{
    // Covers service booking, the service-cost calculator, the service survey and the assistance form.
    public class ServiceTests
    {
        /// <summary>
        /// Builds a new phone and goes straight to the drawer item without signing in, so each test
        /// starts from its own phone.
        /// </summary>
        static Phone Home(string drawerItem)
        {
            var phone = new Phone();
            // The order matters: "tap skip" leaves the intro, "tap skipButton" leaves the login
            // screen unsigned, and only then can the drawer item be opened.
            phone.Do("tap skip", "tap skipButton", "menu " + drawerItem);
            return phone;
        }

        // Booking step 1: model X70, the state at that position, its first city and outlet, Engine Oil Change.
        static string Step1(Phone phone, int state) =>
            phone.Do("pick SpinnerOModel 7", $"pick OutletStateSpinner {state}", "pick OutletCitySpinner 1",
                "pick OutletNameSpinner 1", "pick ServiceTypeSpinner 2", "tap oldNext", "screen");

        /// <summary>
        /// Builds the date picker command with month and day unpadded, so the fourth day of the
        /// third month ends in "3 4"; TestDriveTests builds the same text with the format "'date
        /// 'yyyy M d".
        /// </summary>
        static string Date(DateTime d) => $"date {d.Year} {d.Month} {d.Day}";

        // Booking step 2 filled and sent on.
        static string Step2(Phone phone, DateTime day) =>
            phone.Do("tap schedule_service_date", Date(day), "tap schedule_service_time", "time 10 30",
                "type sService_carno JHR 2024", "type sService_mileage 20000", "type sService_name Ali",
                "type sService_email ali@example.com", "type sService_phone 0123456789", "tap btnservice4", "screen");

        /// <summary>
        /// Returns the first given weekday at least five days ahead, which is 5 to 11 days from
        /// today; the holiday test shows today+3 and today+91 refused, so this result always falls
        /// inside the accepted window.
        /// </summary>
        static DateTime First(DayOfWeek weekday)
        {
            // Starting at +5 rather than today keeps the result clear of the near dates that are
            // refused; if today is a Tuesday, +5 is a Sunday and the loop runs on to +7.
            var day = DateTime.Today.AddDays(5);
            while (day.DayOfWeek != weekday) day = day.AddDays(1);
            return day;
        }

        [Fact]
        public void BookServiceStepByStepThenSubmit()
        {
            var phone = Home("serviceItem");
            // Next with no model chosen is refused before any other field is checked.
            Assert.Contains("[toast] Model is mandatory", phone.Do("tap oldNext"));
            Assert.Contains("fragment ServiceOld3 in service_frame_layout", Step1(phone, 1));
            Assert.Contains("fragment ServiceOld3 in service_frame_layout", phone.Do("menu modelItem", "back", "screen")); // the step is kept
            // Back from step 2 returns to step 1 (ServiceOld1), unlike the drawer round trip
            // above.
            Assert.Contains("fragment ServiceOld1 in service_frame_layout", phone.Do("back", "screen"));
            Step1(phone, 1);
            // A Tuesday keeps the date away from the Sunday closure shown for Shah Alam in the
            // holiday test.
            var day = First(DayOfWeek.Tuesday);
            phone.Do("tap schedule_service_date", Date(day), "tap schedule_service_time", "time 10 30");
            // Each entry adds one field and then taps Send; the toast expected names the next
            // empty field, so the fields are checked in exactly this order and a reordering in the
            // form breaks the test.
            var steps = new[]
            {
                ("screen", "Please enter car registered number"), ("type sService_carno JHR 2024", "Please enter mileage"),
                ("type sService_mileage 20000", "Please enter full name"), ("type sService_name Ali", "Please enter email"),
                ("type sService_email ali@example.com", "Please enter phone number"),
            };
            foreach (var (input, message) in steps)
                Assert.Contains("[toast] " + message, phone.Do(input, "tap btnservice4"));
            var summary = phone.Do("type sService_phone 0123456789", "tap btnservice4", "screen");
            // State position 1 with its first city and outlet gives Johor Bahru Auto Hub, and
            // service type 2 gives Engine Oil Change.
            Assert.Contains("catOutlet TextView \"Johor Bahru Auto Hub\"", summary);
            Assert.Contains("catSvcPkg TextView \"Engine Oil Change\"", summary);
            // Back from the summary returns to step 2, which Step2 then fills again and sends.
            Assert.Contains("fragment ServiceOld3 in service_frame_layout", phone.Do("back", "screen"));
            Step2(phone, day);

            // Submitting without the box ticked is refused; reading the terms opens a dialog, and
            // ticking the box after OK confirms with a toast.
            Assert.Contains("[toast] Please agree with term & conditions", phone.Do("tap submitBtnSbmt"));
            Assert.Contains("[dialog] Term and Condition", phone.Do("tap tncreadSbmt"));
            Assert.Contains("[toast] Agreed with term & condition.", phone.Do("dialog OK", "check tnccheckboxSbmt"));
            Assert.Contains("[toast] Success", phone.Do("tap submitBtnSbmt"));
            // The newest ServiceBook row is this booking: the outlet appears as its code OUT004
            // and the date and 10:30 are joined as "yyyy-MM-ddT10:30:00".
            var booking = Phone.Backend.Store.Rows("ServiceBook").Last();
            Assert.Equal(("OUT004", "X70", "Engine Oil Change", day.ToString("yyyy-MM-dd") + "T10:30:00", "JHR 2024"),
                ((string)booking["Outlet"], (string)booking["Model"], (string)booking["SvcPkg"], (string)booking["BookDate"], (string)booking["RegNo"]));

            // the outlet's one bay is now taken at that time
            phone.Do("menu serviceItem");
            Step1(phone, 1);
            Step2(phone, day);
            // Step2 does not tick the terms box, so it is ticked here before the second submit,
            // which the backend refuses.
            Assert.Contains("[toast] Failed to submit.", phone.Do("check tnccheckboxSbmt", "tap submitBtnSbmt"));
        }

        [Fact]
        public void HolidaysAndClosedDaysRefuseTheDate()
        {
            var day = First(DayOfWeek.Tuesday);
            // Even offsets give date-only text and odd offsets give the midnight form, so of the
            // offsets used here 0, 2 and 4 are date-only and 1 carries "T00:00:00".
            JObject Holiday(string state, int after, string type, string name) => // date text with and without a time
                new JObject { ["State"] = state, ["DateFrom"] = day.AddDays(after).ToString(after % 2 == 0 ? "yyyy-MM-dd" : "yyyy-MM-ddT00:00:00"), ["TYPE"] = type, ["NAME"] = name };
            // The State field takes a scope: FEDERAL for everyone, a state name, or an outlet code
            // such as OUT001; the Johor holiday belongs to another state than the outlet picked
            // below.
            var holidays = new[]
            {
                Holiday("FEDERAL", 0, "PUB", "Federal Day"), Holiday("Selangor", 1, "STATE", "Selangor Day"),
                Holiday("Johor", 2, "STATE", "Johor Day"), Holiday("OUT001", 4, "OUT", "Stock Take"),
            };
            var store = Phone.Backend.Store;
            // The store is shared between tests, so the rows are added under its Lock.
            lock (store.Lock) store.Rows("Holiday").AddRange(holidays);
            try
            {
                var phone = Home("serviceItem");
                Step1(phone, 2); // Shah Alam Auto Centre, Selangor, closed on Sundays
                // Picks a date and clears whatever dialog followed: OK for a closed day, Cancel
                // for an out-of-range date, nothing otherwise; it returns the screen as it was
                // with the dialog still shown.
                string Pick(DateTime d)
                {
                    var shown = phone.Do("tap schedule_service_date", Date(d), "screen");
                    phone.Do(shown.Contains("closed on") ? "dialog OK" : shown.Contains("out of range") ? "dialog Cancel" : "screen");
                    return shown;
                }
                Assert.Contains("Selected outlet was closed on Federal Day", Pick(day));
                Assert.Contains("Selected outlet was closed on Selangor Day", Pick(day.AddDays(1)));
                // Day +4 is refused through the outlet-scoped holiday, so an outlet code in State
                // closes that outlet.
                Assert.Contains("Selected outlet was closed on Stock Take", Pick(day.AddDays(4)));
                // Day +5 from a Tuesday is a Sunday, which hits the outlet's weekly closure rather
                // than any holiday row.
                Assert.Contains("Selected outlet was closed on Sunday", Pick(day.AddDays(5)));
                // Today+3 and today+91 are both refused, bounding the window that First stays
                // inside.
                Assert.Contains("date out of range", Pick(DateTime.Today.AddDays(3)));
                Assert.Contains("date out of range", Pick(DateTime.Today.AddDays(91)));
                var open = day.AddDays(2); // another state's holiday
                // An accepted date is written as "day - month - year" without padding.
                Assert.Contains($"schedule_service_date EditText \"{open.Day} - {open.Month} - {open.Year}\"", Pick(open));
            }
            finally
            {
                // Only the rows this test added are taken out, and under the same Lock.
                lock (store.Lock) store.Rows("Holiday").RemoveAll(h => holidays.Contains(h));
            }
        }

        [Fact]
        public void ServiceTimeMustFallBetweenEightAndFive()
        {
            var phone = Home("serviceItem");
            Step1(phone, 2);
            // 7:59 is refused with an Oops dialog and the time field is left empty.
            var shown = phone.Do("tap schedule_service_date", Date(First(DayOfWeek.Tuesday)), "tap schedule_service_time", "time 7 59", "screen");
            Assert.Contains("[dialog] Oops!", shown);
            Assert.Contains("schedule_service_time EditText \"\"", shown);
            // OK on the Oops dialog opens the time picker again.
            Assert.Contains("[dialog] time", phone.Do("dialog OK")); // the picker again
            // Cancelling the reopened picker leaves no time, so Send is refused.
            Assert.Contains("[toast] Please select time", phone.Do("dialog Cancel", "tap btnservice4"));
            // An empty expected value means refused: 17:01 is refused while 8:00 and 17:00 are
            // kept, so both ends of the range are accepted.
            foreach (var (time, kept) in new[] { ("17 1", ""), ("8 0", "08:00"), ("17 0", "17:00") })
            {
                shown = phone.Do("tap schedule_service_time", "time " + time, "screen");
                Assert.Equal(kept == "", shown.Contains("[dialog] Oops!"));
                Assert.Contains($"schedule_service_time EditText \"{kept}\"", shown);
                // A refused time leaves two dialogs, the Oops and the reopened picker, so both are
                // closed before the next case.
                if (kept == "") phone.Do("dialog OK", "dialog Cancel");
            }
        }

        [Fact]
        public void OutletChoicesCascadeAndAChangedChoiceClearsTheOnesAfterIt()
        {
            var phone = Home("serviceItem");
            var states = phone.Do("pick SpinnerOModel 7", "screen"); // X70: only the outlets flagged for it
            Assert.Contains("\"Johor\"", states);
            Assert.DoesNotContain("\"Kuala Lumpur\"", states);
            states = phone.Do("pick SpinnerOModel 1", "screen"); // any other model: every active service outlet
            // For a model other than X70 the state list shows Selangor at position 3.
            Assert.Contains("[3] text1 TextView \"Selangor\"", states);
            Assert.Contains("\"Kuala Lumpur\"", states);
            Assert.DoesNotContain("\"Penang\"", states); // inactive
            // State 3 (Selangor) lists only service outlets' cities, so Shah Alam appears and
            // Petaling Jaya does not.
            var cities = phone.Do("pick OutletStateSpinner 3", "screen");
            Assert.Contains("[1] text1 TextView \"Shah Alam\"", cities);
            Assert.DoesNotContain("\"Petaling Jaya\"", cities); // sales only
            Assert.Contains("[toast] Service Type is mandatory", phone.Do("pick OutletCitySpinner 1", "pick OutletNameSpinner 1", "tap oldNext"));

            // From here each step changes an earlier choice and checks that Next names the first
            // field it emptied: a new model clears the state, a new state clears the city, and a
            // new city clears the outlet.
            phone.Do("pick ServiceTypeSpinner 1");
            Assert.Contains("[toast] State is mandatory", phone.Do("pick SpinnerOModel 7", "tap oldNext"));
            phone.Do("pick OutletStateSpinner 2", "pick OutletCitySpinner 1", "pick OutletNameSpinner 1");
            Assert.Contains("[toast] City is mandatory", phone.Do("pick OutletStateSpinner 1", "tap oldNext"));
            Assert.Contains("[toast] Outlet is mandatory", phone.Do("pick OutletCitySpinner 1", "tap oldNext"));
            // Once every choice is filled again, Next reaches step 2.
            Assert.Contains("fragment ServiceOld3 in service_frame_layout", phone.Do("pick OutletNameSpinner 1", "tap oldNext", "screen"));
        }

        [Fact]
        public void ServiceTypeKeepsThePackageShownWhenNamesRepeat()
        {
            // Adds a package whose name repeats one already listed; the summary must still show
            // the package at the position picked, Brake Service at 3.
            var repeated = new JObject { ["PkgCode"] = "P011", ["PkgName"] = "Periodic Maintenance", ["Hours"] = 2 };
            var store = Phone.Backend.Store;
            lock (store.Lock) store.Rows("ServicePackage").Add(repeated);
            try
            {
                var phone = Home("serviceItem");
                phone.Do("pick SpinnerOModel 7", "pick OutletStateSpinner 1", "pick OutletCitySpinner 1",
                    "pick OutletNameSpinner 1", "pick ServiceTypeSpinner 3", "tap oldNext");
                Assert.Contains("catSvcPkg TextView \"Brake Service\"", Step2(phone, First(DayOfWeek.Tuesday)));
            }
            finally
            {
                // Removed in finally so the extra package never reaches other tests.
                lock (store.Lock) store.Rows("ServicePackage").Remove(repeated);
            }
        }

        [Fact]
        public void ServiceCostFillsItsTableThenProceedsToBooking()
        {
            var phone = Home("serviceItem");
            // Page 1 of the viewpager is the cost calculator, filled in from model, then variant,
            // then interval.
            var shown = phone.Do("page viewpager 1", "pick spinnerModel 1", "pick spinnerVariant 1", "screen");
            Assert.Contains("[1] text1 TextView \"Free Inspection / 500 KM\"", shown); // by the number after "/"
            Assert.Contains("[4] text1 TextView \"3rd Service / 20000 KM\"", shown);
            shown = phone.Do("pick spinnerInterval 1", "screen");
            // Parts are listed with their prices, and Washer Fluid at 12.00 comes before
            // Inspection at 0.00 in the first interval's table.
            Assert.Matches("\"Washer Fluid\"\\s+- TextView \"12.00\"[\\s\\S]*\"Inspection\"\\s+- TextView \"0.00\"", shown);
            // Another interval replaces the table rather than adding to it, so Washer Fluid is
            // gone.
            shown = phone.Do("pick spinnerInterval 3", "screen");
            Assert.Contains("\"Air Filter\"", shown);
            Assert.DoesNotContain("Washer Fluid", shown);
            // Proceed switches to tab 0, the booking form.
            Assert.Contains("[0] tab \"Service Appointment\" selected", phone.Do("tap btnProceed", "screen"));
        }

        static string Survey(Phone phone, string ro) => // from the survey's start screen
            phone.Do("tap btnFeedbackStart", "type txt_roNo " + ro, "tap btn_nxt1", "screen");

        /// <summary>
        /// Answers one question per character, Y as yes and anything else as no, then taps Next;
        /// "YN" answers yes, Next, no, Next.
        /// </summary>
        static void Answer(Phone phone, string answers)
        {
            foreach (var a in answers) phone.Do(a == 'Y' ? "tap yesAnswer" : "tap noAnswer", "tap btn_expNext");
        }

        [Fact]
        public void SurveyChecksTheRoNumberThenAsksEachQuestion()
        {
            var phone = Home("feedItem");
            Assert.Contains("[toast] Please enter RO Number", phone.Do("tap btnFeedbackStart", "tap btn_nxt1"));
            // RO123 is refused for its format before any network call.
            Assert.Contains("[toast] Please insert correct RO Number", phone.Do("type txt_roNo RO123", "tap btn_nxt1"));
            // Going offline gives the connection toast; online is restored within the same call so
            // the next tap reaches the backend.
            Assert.Contains("[toast] Please check your internet connection..", phone.Do("type txt_roNo RO26121401", "offline", "tap btn_nxt1", "online"));
            var shown = phone.Do("tap btn_nxt1", "screen");
            Assert.Contains("txtQuestion TextView \"Was your car ready at the promised time?\"", shown);
            Assert.Contains("[toast] Please give your expression.", phone.Do("tap btn_expNext"));
            // Five answers leave the sixth question on screen, which has a Submit button instead
            // of Next.
            Answer(phone, "YYYYY");
            // Submit on the last question still needs an answer.
            Assert.Contains("[toast] Please give your expression.", phone.Do("tap btn_sbmt"));
            shown = phone.Do("tap yesAnswer", "tap btn_sbmt", "screen");
            Assert.Contains("[toast] Thanks for feedback", shown);
            Assert.Contains("fragment HomeMain in frame_layout", shown);
            phone.Do("menu feedItem");
            // The same RO number is refused once its survey has been sent.
            Assert.Contains("[toast] Sorry! RO Number has been used.", Survey(phone, "RO26121401"));
        }

        [Fact]
        public void SurveySendsEveryAnswerWithTheRoNumberAfterWalkingBack()
        {
            var phone = Home("feedItem");
            Survey(phone, "RO26121402");
            // Five answers put Q1 to Q5 at Y N Y Y N.
            Answer(phone, "YNYYN");
            // The sixth answer is no, then two Backs return to question 4.
            var shown = phone.Do("tap noAnswer", "back", "back", "screen");
            Assert.Contains("txtQuestion TextView \"Was your car returned clean?\"", shown);
            // Q4 becomes no, two Nexts pass Q5 (kept as N) to Q6, which becomes yes; so the row
            // expected below is Y N Y N N Y.
            phone.Do("tap noAnswer", "tap btn_expNext", "tap btn_expNext", "tap yesAnswer", "tap btn_sbmt");
            // The newest CommonFeedback row holds the RO number as SId and one field per question.
            var sent = Phone.Backend.Store.Rows("CommonFeedback").Last();
            Assert.Equal("RO26121402 SF4 Y N Y N N Y",
                string.Join(" ", new[] { "SId", "QCD", "Q1", "Q2", "Q3", "Q4", "Q5", "Q6" }.Select(k => (string)sent[k])));
        }

        [Fact]
        public void AssistanceFormChecksEachFieldThenSends()
        {
            var phone = Home("callItem");
            // htb1 on the help screen opens the assistance form.
            phone.Do("tap htb1");
            // As in the booking form, each entry fills one field, and Submit names the next empty
            // one, ending with the terms box.
            var steps = new[]
            {
                ("screen", "Please enter full name"), ("type editTextPersonName Ali", "Please enter email"),
                ("type editTextEmailAddress ali@example.com", "Please enter phone number"),
                ("type editTextPhonel 0123456789", "Please enter car registered number"),
                ("type editTextCarReg WXY1234", "Please enter comment"),
                ("type editTextEnterComment Car pulls to the left", "Please agree with term & condition."),
            };
            foreach (var (input, message) in steps)
                Assert.Contains("[toast] " + message, phone.Do(input, "tap buttonsubmit"));
            // Ticking the box itself gives the confirmation toast.
            Assert.Contains("[toast] Agreed with term & condition.", phone.Do("check checkBoxTerms"));
            var shown = phone.Do("tap buttonsubmit", "screen");
            Assert.Contains("[toast] Thanks for feedback", shown);
            Assert.Contains("fragment HomeMain in frame_layout", shown);
            // The newest GeneralFeedback row carries the name, registration number and comment
            // typed above.
            var sent = Phone.Backend.Store.Rows("GeneralFeedback").Last();
            Assert.Equal(("Ali", "WXY1234", "Car pulls to the left"), ((string)sent["name"], (string)sent["regNo"], (string)sent["comment"]));
        }
    }
}
