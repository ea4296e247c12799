/*
 * Drives the app's home area through a Phone: each test starts a fresh phone, gets past the intro
 * and the next screen to home, then sends text commands such as tap, menu, page, pick, dialog and
 * screen. It checks the returned output, which holds the screen dump plus printed dialogs,
 * intents, toasts and video lines. Backend data sits in the static Phone.Backend.Store that all
 * tests share, so a test that changes it restores it in a finally block. Promotion rows get
 * publish windows relative to now and are read back from a dump by the id in their image URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using SQLite;
using WELVONOR.Net.Helpers;
using WELVONOR.Net.Models;
using Xunit;

namespace WELVONOR.Tests
{
    // Covers home tiles and version check, promotions, news, about, safety videos, prayer times, shop.
    public class HomeTests
    {
        /// <summary>
        /// Taps the intro's skip button, then skipButton on the screen after it, and dumps the home
        /// screen into home for badge or dialog checks.
        /// </summary>
        static Phone AtHome(out string home)
        {
            var phone = new Phone();
            home = phone.Do("tap skip", "tap skipButton", "screen");
            return phone;
        }

        static Phone AtHome() => AtHome(out _);

        // Runs body with rows added to a backend table, then takes them out again.
        static void WithRows(string table, JObject[] rows, Action body)
        {
            var store = Phone.Backend.Store;
            // Both adding and removing run under the store lock, and removal takes out these same
            // row objects, so the table is restored even when body throws.
            lock (store.Lock) store.Rows(table).AddRange(rows);
            try { body(); }
            finally { lock (store.Lock) foreach (var row in rows) store.Rows(table).Remove(row); }
        }

        /// <summary>
        /// Publish times are zone-less local strings at now plus the given hours. So Promo(22, 2,
        /// -48, -0.1) ended six minutes ago, and both URLs carry the id under /promo/.
        /// </summary>
        static JObject Promo(int id, int type, double startHours, double endHours) => new JObject
        {
            ["ItemId"] = id, ["Type"] = type, ["Deleted"] = false, ["Title"] = "P" + id, ["Description"] = "D" + id,
            ["PubStartDate"] = DateTime.Now.AddHours(startHours).ToString("yyyy-MM-ddTHH:mm:ss"),
            ["PubEndDate"] = DateTime.Now.AddHours(endHours).ToString("yyyy-MM-ddTHH:mm:ss"),
            ["ImageUrl"] = $"https://media-store.example/promo/{id}.jpg", ["LinkUrl"] = $"https://media-store.example/promo/{id}.html",
        };

        // Handles this process holds on the app's database file.
        static int OpenDbFiles() =>
            new DirectoryInfo("/proc/self/fd").GetFiles().Count(f => f.LinkTarget?.EndsWith("welvonor.db") == true);

        /// <summary>
        /// Keeps each dump line naming promoImage and parses the text between /promo/ and the next
        /// dot, so .../promo/6.jpg gives 6. Ids keep their screen order, so Assert.Equal also
        /// checks the order.
        /// </summary>
        static int[] PromoRows(string screen) =>
            screen.Split('\n').Where(l => l.Contains("promoImage")).Select(l => int.Parse(l.Split("/promo/")[1].Split('.')[0])).ToArray();

        [Fact]
        public void TilesOpenTheirScreensAndTheSameVersionAsksNothing()
        {
            var phone = AtHome(out var home);
            Assert.Contains("fragment HomeMain in frame_layout", home);
            // No dialog: the backend's android AppVersion row holds 1.0, the same version the
            // About page reports.
            Assert.DoesNotContain("New Version Available", home);
            var tiles = new[]
            {
                ("btn_service", "ServiceTab"), ("btn_contact", "Help"), ("btn_promotion", "PromoTab"), ("btn_location", "MapsFragment"),
                ("btn_models", "ModelTab"), ("btn_feedback", "ServiceExpStart"), ("btn_loan_calc", "LoanCalculator"),
            };
            foreach (var (tile, screen) in tiles)
            {
                Assert.Contains($"fragment {screen} in frame_layout", phone.Do("tap " + tile, "screen"));
                Assert.Contains("fragment HomeMain in frame_layout", phone.Do("back", "screen"));
            }
            Assert.Contains("fragment HomeMain in frame_layout", phone.Do("tap btn_promotion", "menu homeItem", "screen"));
            Assert.Contains("activity LoginActivity", phone.Do("tap btn_mycar", "screen"));
        }

        [Fact]
        public void ANewerVersionOffersLaterAndUpdateNow()
        {
            var row = Phone.Backend.Store.Rows("AppVersion").Single(r => (string)r["platform"] == "android");
            // The row is changed in place, so the next launch reads 2.0; finally sets 1.0 back for
            // later tests.
            row["version"] = "2.0";
            try
            {
                var phone = AtHome(out var home);
                Assert.Contains("[dialog] New Version Available [Later] [Update Now]", home);
                Assert.Contains("Current app version : 2.0", home);
                Assert.DoesNotContain("[dialog]", phone.Do("dialog Later", "screen"));
                Assert.Contains("[intent] android.intent.action.VIEW https://play.google.com/store/apps/details?id=com.example.carcare",
                    phone.Do("menu homeItem", "dialog Update Now"));
            }
            finally { row["version"] = "1.0"; }
        }

        [Fact]
        public void PromotionTabsListCurrentRowsAndShareOrExploreOnce()
        {
            var phone = AtHome();
            var tab = phone.Do("menu promoItem", "screen");
            Assert.Equal(new[] { 6, 1 }, PromoRows(tab));
            var shared = phone.Do("tap recyclerView 0 shareBtn");
            // Exactly one intent line may be printed, so one share tap must not start the share
            // twice.
            Assert.Single(shared.Split('\n'), l => l.StartsWith("[intent]"));
            Assert.Contains("[intent] android.intent.action.SEND text/plain SUBJECT=New Year Service Deal", shared);
            var explored = phone.Do("tap recyclerView 1 exploreBtn");
            // Comparing the whole trimmed output to one intent checks the same once-only rule for
            // explore, using row 1's LinkUrl.
            Assert.Equal("[intent] android.intent.action.VIEW https://media-store.example/promo/1.html", explored.Trim());
            Assert.Equal(new[] { 3 }, PromoRows(phone.Do("page tabviewpager 1", "screen")));
        }

        [Fact]
        public void PromotionsShowOnlyInsideTheirPublishWindowNewestFirst()
        {
            var rows = new[] { Promo(21, 2, -1, 1), Promo(22, 2, -48, -0.1), Promo(23, 2, 0.1, 48), Promo(24, 2, -0.5, 0.1) };
            rows[0]["Deleted"] = true;
            WithRows("Promotion", rows, () =>
            {
                var phone = AtHome();
                // Trace: 21 is inside its window but Deleted, 22 ended 0.1 hours ago and 23 starts
                // in 0.1 hours. That leaves only 24 (half an hour ago to six minutes ahead),
                // listed ahead of the seeded 3 as the newest.
                Assert.Equal(new[] { 24, 3 }, PromoRows(phone.Do("menu promoItem", "page tabviewpager 1", "screen")));
            });
        }

        [Fact]
        public void NewsListsTheRowsAndTheBadgeDrops()
        {
            var phone = AtHome(out var home);
            // The exact indent under the badge is part of the match, and carriage returns are
            // dropped so Windows line ends still match.
            Assert.Contains("badge NotificationBadge\n            - TextView \"2\"", home.Replace("\r", ""));
            var news = phone.Do("tap ButtonEditProfile", "screen");
            Assert.Contains("[0] text1 TextView \"Service Reminder\\nBook your year-end service early.\"", news);
            Assert.Contains("[1] text1 TextView \"Welcome\\nThank you for installing the car care app.\"", news);
            Assert.DoesNotContain("Withdrawn", news);
            Assert.DoesNotContain("badge NotificationBadge", news);
        }

        [Fact]
        public void TheBadgeCountsUndeletedNewsNotYetOpened()
        {
            var phone = AtHome();
            phone.Do("alarm");
            phone.Relaunch();
            Assert.Contains("- TextView \"2\"", phone.Do("tap skipButton", "screen"));
            // Opening the news list now is what drops the two seeded rows from the final count.
            phone.Do("tap ButtonEditProfile");
            var fresh = new JObject { ["Id"] = 4, ["ItemId"] = 4, ["Deleted"] = false, ["IsRead"] = 0, ["CreatedAt"] = "2026-12-10T09:00:00", ["Title"] = "Recall", ["Description"] = "Check your car." };
            WithRows("New", new[] { fresh }, () =>
            {
                // A last sync a day ago makes the next launch run the daily sync, which fetches
                // row 4 from the backend.
                Settings.LastSync = DateTime.Now.AddDays(-1).Ticks;
                phone.Relaunch();
                // the daily sync is not awaited by the launch: let it store the new row first
                using (var db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "welvonor.db")))
                    SpinWait.SpinUntil(() => db.Table<New>().Any(n => n.Id == 4), 5000);
                // SpinUntil gives up after 5000 ms without failing, so a slow sync shows up as a
                // wrong badge here.
                var home = phone.Do("tap skipButton", "screen");
                // The count is 1, not 3: the seeded rows were opened earlier, so only the new
                // undeleted, unread row 4 counts.
                Assert.Contains("badge NotificationBadge\n            - TextView \"1\"", home.Replace("\r", ""));
            });
        }

        [Fact]
        public void AboutShowsFaqNoticesAndInfoLinks()
        {
            var phone = AtHome();
            Assert.Contains("[0] text1 TextView \"How do I add my car?\\nSign in", phone.Do("menu aboutItem", "screen"));
            Assert.Contains("txtPrivacy TextView \"We collect", phone.Do("page tabviewpager 1", "screen"));
            Assert.Contains("txtTerms TextView \"By using this app", phone.Do("page tabviewpager 2", "screen"));
            Assert.Contains("version TextView \"AppVersion : 1.0\"", phone.Do("page tabviewpager 3", "screen"));
            // All five link taps go in one call, so their intents are matched anywhere in the
            // joined output, not in order.
            var left = phone.Do("tap fb", "tap insta", "tap youtube", "tap callus", "tap maill");
            Assert.Contains("[intent] android.intent.action.VIEW https://m.facebook.com/", left);
            Assert.Contains("[intent] android.intent.action.VIEW https://www.instagram.com/", left);
            Assert.Contains("[intent] android.intent.action.VIEW https://www.youtube.com/", left);
            Assert.Contains("[intent] android.intent.action.DIAL tel:1800000000", left);
            Assert.Contains("[intent] android.intent.action.SEND message/rfc822 EMAIL=support@auto.example", left);
        }

        [Fact]
        public void SafetyVideosListCachePlayAndToastTheTitle()
        {
            var phone = AtHome();
            var list = phone.Do("menu safetyvideoItem", "screen");
            Assert.Contains("[video] cue WLWo-_QV974", list);
            Assert.Contains("[2] - LinearLayout", list);
            Assert.Contains("title TextView \"Child Seat Fitting\"", list);
            Assert.Contains("[video] cue b7Kx2QmN0aZ", phone.Do("tap VideoList 1"));
            var titled = phone.Do("tap VideoList 2 title");
            Assert.Contains("[toast] Child Seat Fitting", titled);
            Assert.Contains("[video] cue Qp4sT9vWx1c", titled);
            // the list is kept in Settings: a later open shows it without asking the server
            var store = Phone.Backend.Store;
            // With the first backend row removed, reopening must still show Safe Driving in the
            // Rain from the list kept in Settings; Insert at 0 restores the seeded order.
            var first = store.Rows("YouTube")[0];
            lock (store.Lock) store.Rows("YouTube").Remove(first);
            try { Assert.Contains("title TextView \"Safe Driving in the Rain\"", phone.Do("back", "menu safetyvideoItem", "screen")); }
            finally { lock (store.Lock) store.Rows("YouTube").Insert(0, first); }
        }

        [Fact]
        public void PrayerTimesFollowTheChosenZoneAndAreKeptAcrossLaunches()
        {
            var phone = AtHome();
            var zones = phone.Do("menu packageItem", "pick solatnegeri 2", "screen");
            Assert.Contains("[2] text1 TextView \"Kuala Selangor, Sabak Bernam\"", zones);
            Assert.DoesNotContain("Kuala Lumpur", zones.Split("solatnegeri")[0]);
            var times = phone.Do("pick solatzone 2", "screen");
            Assert.Contains("textImsak TextView \"05:52:00\"", times);
            Assert.Contains("textIsya TextView \"20:23:00\"", times);
            // choosing zones again leaves no database file open
            int open = OpenDbFiles();
            // Four more zone changes must leave no more handles on welvonor.db than were open
            // before them.
            phone.Do("pick solatzone 1", "pick solatzone 2", "pick solatzone 1", "pick solatzone 2");
            Assert.InRange(OpenDbFiles(), 0, open);
            phone.Relaunch();
            var again = phone.Do("tap skipButton", "menu packageItem", "screen");
            Assert.Contains("solatnegeri Spinner selected=2 \"Selangor\"", again);
            Assert.Contains("solatzone Spinner selected=2 \"Kuala Selangor, Sabak Bernam\"", again);
            Assert.Contains("textSubuh TextView \"06:02:00\"", again);
        }

        [Fact]
        public void ShopShowsItsNoticeOnEveryTap()
        {
            var phone = AtHome();
            Assert.Contains("txtContent TextView \"Coming soon.\"", phone.Do("tap btn_shop", "screen"));
            Assert.Contains("txtContent TextView \"Coming soon.\"", phone.Do("dialog OK", "tap btn_shop", "screen"));
            // The shop menu entry shows a leave warning instead, both when reached from the
            // promotion tab and again right after closing it.
            Assert.Contains("warningSend TextView \"You are about to leave", phone.Do("dialog OK", "menu promoItem", "menu shopItem", "screen"));
            Assert.Contains("warningSend TextView \"You are about to leave", phone.Do("dialog OK", "menu shopItem", "screen"));
        }
    }
}
