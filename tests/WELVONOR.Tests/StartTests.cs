/*
 * Checks start-up, intro, sign-in, registration, drawer navigation, logout, later launches and
 * push messages by driving Phone and reading Settings, SharedPreference and the app's SQLite file.
 * Db opens the same welvonor.db file the app writes, so tests can look at synced and stored rows
 * directly. AtLogin brings a new phone to the login screen and LogIn signs in as the seeded user
 * whose name, phone and car are asserted later, so most tests call them first and in that order.
 */
using System;
using System.IO;
using System.Linq;
using SQLite;
using WELVONOR.Helpers;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Xunit;

namespace WELVONOR.Tests
{
    // Covers launch, intro, sign-in, registration, home with its drawer, logout, later launches, pushes.
    public class StartTests
    {
        /// <summary>
        /// Opens a new connection each time; every caller disposes it with using.
        /// </summary>
        static SQLiteConnection Db() => new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "welvonor.db"));

        static Phone AtLogin()
        {
            var phone = new Phone();
            // Skipping the intro leaves the phone on the login screen.
            phone.Do("tap skip");
            return phone;
        }

        static string LogIn(Phone phone) =>
            phone.Do("type EdtEmail aina@example.com", "type EdtPassword secret1", "tap loginButton", "screen");

        [Fact]
        public void FirstLaunchSyncsShowsIntroThenLogin()
        {
            var phone = new Phone();
            // A launch with no kept data acts as a first install: it syncs, posts a welcome
            // notification and shows the intro.
            var launch = phone.Relaunch(keepData: false);
            Assert.Contains("[notification] Welcome to SoldaTix Official: Thank you.", launch);
            Assert.Contains("activity IntroSlider", phone.Do("screen"));
            Assert.Equal("1.0", Settings.AppVersion);
            // The first launch has filled the local Outlet table.
            using (var db = Db()) Assert.NotEmpty(db.Table<Outlet>());
            // the daily alarm runs NewsReceiver: the oldest unread news item
            Assert.Contains("[notification] Welcome: Thank you for installing the car care app.", phone.Do("alarm"));
            // Done on the last intro page leads to login.
            var screen = phone.Do("page view_pager 3", "tap done", "screen");
            Assert.Contains("activity LoginActivity", screen);
            // Back from login leaves the app with no activity.
            Assert.Contains("no activity", phone.Do("back", "screen"));
        }

        [Fact]
        public void LoginOfflineWithWrongThenRightPassword()
        {
            var phone = AtLogin();
            phone.Do("type EdtEmail aina@example.com", "type EdtPassword wrong");
            // Offline is switched back on within the same call, so the next tap reaches the
            // backend and gets the real wrong-password answer.
            Assert.Contains("[toast] Please check your internet connection..", phone.Do("offline", "tap loginButton", "online"));
            var shown = phone.Do("tap loginButton", "screen");
            Assert.Contains("[toast] Invalid e-mail or password.", shown);
            Assert.Contains("activity LoginActivity", shown);
            shown = phone.Do("type EdtPassword secret1", "tap loginButton", "screen");
            Assert.Contains("[toast] Login Success", shown);
            Assert.Contains("activity HomeActivity", shown);
            Assert.Contains("TxtName TextView \"Aina\"", shown);
            Assert.Contains("userEmail TextView \"aina@example.com\"", shown);
            // A successful login stores the user's phone in Settings and their one car in the
            // local MyCarList table.
            Assert.Equal("0123456789", Settings.UserPhone);
            using (var db = Db()) Assert.Equal("WXY1234", db.Table<MyCarList>().Single().RegNo);
        }

        [Fact]
        public void RegistrationChecksEachFieldThenRegisters()
        {
            var phone = AtLogin();
            phone.Do("tap signupButton");
            // Each entry fixes the field the previous toast named; "budi@" shows that an email is
            // also checked for form, and a mismatched confirm password is caught before the terms
            // box.
            var steps = new[]
            {
                ("screen", "Please enter username"), ("type etname Budi", "Please enter ic number"),
                ("type etic 880202025555", "Please enter email"), ("type etemail budi@", "Please enter valid email"),
                ("type etemail budi@example.com", "Please enter phone number"), ("type etmobilno 0198765432", "Please enter password"),
                ("type etpassword pass22", "Please enter confirm password"), ("type etconfpassword pass23", "Confirm password is not match"),
                ("type etconfpassword pass22", "Please agree with term & conditions"),
            };
            foreach (var (input, message) in steps)
                Assert.Contains("[toast] " + message, phone.Do(input, "tap buttonSignUpRegister"));
            var shown = phone.Do("check chkTnc", "tap buttonSignUpRegister", "screen");
            Assert.Contains("[toast] Registration Success, please check your email.", shown);
            Assert.Contains("activity LoginActivity", shown);
            // The registered user reaches the backend's User rows with the email and IC number
            // typed.
            Assert.Contains(Phone.Backend.Store.Rows("User"), u => (string)u["email"] == "budi@example.com" && (string)u["icNo"] == "880202025555");
        }

        [Fact]
        public void SkipGoesHomeAndTheAvatarAsksForLogin()
        {
            var phone = AtLogin();
            var shown = phone.Do("tap skipButton", "screen");
            Assert.Contains("activity HomeActivity", shown);
            Assert.Contains("fragment HomeMain in frame_layout", shown);
            // Without sign-in the drawer name is empty.
            Assert.Contains("TxtName TextView \"\"", shown);
            // The avatar sends a signed-out user to login.
            Assert.Contains("activity LoginActivity", phone.Do("tap avasterUser", "screen"));
        }

        [Fact]
        public void DrawerItemsOpenTheirScreens()
        {
            var phone = AtLogin();
            LogIn(phone);
            // Each drawer item paired with the fragment it must show in frame_layout; homeItem
            // comes last so the loop ends on home.
            var items = new[]
            {
                ("promoItem", "PromoTab"), ("callItem", "Help"), ("serviceItem", "ServiceTab"), ("contactItem", "MapsFragment"),
                ("modelItem", "ModelTab"), ("loanItem", "LoanCalculator"), ("feedItem", "ServiceExpStart"), ("myCarItem", "MyCarTab"),
                ("partcatalogueItem", "Part_list"), ("favoriteItem", "Favourite_list"), ("packageItem", "PrayerTimes"),
                ("safetyvideoItem", "SafetyVideoFragment"), ("aboutItem", "TabFragment3"), ("homeItem", "HomeMain"),
            };
            foreach (var (item, screen) in items)
                Assert.Contains($"fragment {screen} in frame_layout", phone.Do("menu " + item, "screen"));
            // When signed in, the avatar opens Profile instead of login.
            Assert.Contains("fragment Profile in frame_layout", phone.Do("tap avasterUser", "screen"));
            // the up button goes back a screen; the home button clears the back stack, so Back leaves
            Assert.Contains("fragment Profile in frame_layout", phone.Do("menu modelItem", "menu home", "screen"));
            // imgBack_offers goes to HomeMain directly.
            Assert.Contains("fragment HomeMain in frame_layout", phone.Do("tap imgBack_offers", "screen"));
            // After that, Back leaves HomeActivity.
            Assert.DoesNotContain("activity HomeActivity", phone.Do("back", "screen"));
        }

        [Fact]
        public void LogoutClearsTheUserAndReturnsToLogin()
        {
            var phone = AtLogin();
            LogIn(phone);
            Assert.Contains("activity LoginActivity", phone.Do("menu logoutItem", "screen"));
            // Logout empties the token and email, removes the stored login, and deletes the user's
            // cars and services from the local database.
            Assert.Equal("", Settings.UserToken);
            Assert.Equal("", Settings.UserEmail);
            Assert.Null(SharedPreference.GetLogin());
            using var db = Db();
            Assert.Empty(db.Table<MyCarList>());
            Assert.Empty(db.Table<MyServiceList>());
        }

        [Fact]
        public void LaterLaunchesSyncOnceADayAndOpenHomeWhileSignedIn()
        {
            var phone = AtLogin();
            LogIn(phone);
            // A relaunch on the same day as the last sync posts nothing.
            Assert.DoesNotContain("[notification]", phone.Relaunch());
            Assert.Contains("activity HomeActivity", phone.Do("screen"));
            // Moving LastSync back a day makes the next launch sync and post the oldest unread
            // news item.
            Settings.LastSync = DateTime.Now.AddDays(-1).Ticks;
            Assert.Contains("[notification] Welcome: Thank you for installing the car care app.", phone.Relaunch());
            // Posting the item marks it read, so the launch after it posts nothing.
            using (var db = Db()) Assert.Equal(1, db.Table<New>().Single(n => n.Id == 1).IsRead);
            Assert.DoesNotContain("[notification]", phone.Relaunch());
            phone.Do("menu logoutItem");
            // With no user signed in, a relaunch opens login rather than home.
            phone.Relaunch();
            Assert.Contains("activity LoginActivity", phone.Do("screen"));
        }

        [Fact]
        public void PushMessagesPostNotificationsAndADataPushOpensHomeWithItsDialog()
        {
            var phone = AtLogin();
            // A push without a PushID is posted under a fixed title and not under its own.
            Assert.Contains("[notification] SoldaTix Official: Service due", phone.Do("push title=Reminder body=\"Service due\""));
            // A push with a PushID keeps its title.
            Assert.Contains("[notification] Offer: Free check", phone.Do("push PushID=100 title=Offer body=\"Free check\""));
            // Tapping the notification opens home with the message in an OK dialog.
            var shown = phone.Do("notification", "screen");
            Assert.Contains("activity HomeActivity", shown);
            Assert.Contains("Offer: Free check [OK]", shown);
            // a second push before the first is tapped: the tap opens the newer one
            Assert.Contains("[dialog] Offer: Second", phone.Do("dialog OK", "push PushID=100 title=Offer body=First", "push PushID=100 title=Offer body=Second", "notification"));
        }
    }
}
