/*
 * Checks the dealer map. Each test starts a fresh Phone at the map with a known position, then
 * reads markers, search results, outlet details and launched intents from the returned text. The
 * sales and service buttons choose which outlets get pins, and marker indexes follow the order of
 * the pins shown. The last test switches the default thread culture and restores it in finally, so
 * the change does not reach other tests.
 */
using System.Globalization;
using Xunit;

namespace WELVONOR.Tests
{
    // Covers dealer outlets on the map: filters, search and details.
    public class MapTests
    {
        // The device has a fix before the app starts, so the launch stores the position the map centres on.
        static Phone AtMap()
        {
            var phone = new Phone();
            phone.Do("location 3.1 101.6");
            phone.Relaunch(keepData: false);
            phone.Do("tap skip", "tap skipButton", "menu contactItem");
            return phone;
        }

        [Fact]
        public void MapPinsSalesOutletsThenServiceOutlets()
        {
            var phone = AtMap();
            var map = phone.Do("screen");
            // The camera centres on the position set in AtMap, at zoom 11.
            Assert.Contains("maps MapView camera=3.1,101.6 zoom=11", map);
            Assert.Contains("[0] marker \"Shah Alam Auto Centre\" snippet=\"OUT001\"", map);
            Assert.Contains("[1] marker \"Petaling Jaya Showroom\" snippet=\"OUT002\"", map);
            Assert.Contains("[2] marker \"Johor Bahru Auto Hub\" snippet=\"OUT004\"", map);
            Assert.Contains("[3] marker \"Butterworth Motors\" snippet=\"OUT005\"", map);
            // Sales is the filter on opening, so the outlet that offers only service gets no pin.
            Assert.DoesNotContain("OUT003", map);
            map = phone.Do("tap btnService", "screen");
            Assert.Contains("[1] marker \"Cheras Service Point\" snippet=\"OUT003\"", map);
            Assert.Contains("[3] marker \"Butterworth Motors\" snippet=\"OUT005\"", map);
            Assert.DoesNotContain("OUT002", map);
            // No fifth pin means exactly four outlets offer service, and the outlet offering both
            // keeps index 3 in either list.
            Assert.DoesNotContain("[4] marker", map);
        }

        [Fact]
        public void SearchAsksForAKeywordFindsByStateAndSaysWhenNothingMatches()
        {
            var phone = AtMap();
            Assert.Contains("txt_popup_message TextView \"Please enter a keyword.\"", phone.Do("tap btnSearch", "screen"));
            phone.Do("dialog OK", "type txtKeyword zzz");
            Assert.Contains("txt_popup_message TextView \"No search results found.\"", phone.Do("tap btnSearch", "screen"));
            // The keyword matches the outlet's state rather than its name, and lower case still
            // matches.
            var found = phone.Do("dialog OK", "type txtKeyword selangor", "tap btnSearch", "screen");
            Assert.Contains("fragment MapsSearchFragment in frame_layout", found);
            Assert.Contains("txtOutletName TextView \"Shah Alam Auto Centre\"", found);
            Assert.Contains("txtService TextView \"Service Provided : Sales\"", found);
            Assert.DoesNotContain("Johor", found);
            // The second search result opens its details, so that state holds more than one
            // outlet.
            var details = phone.Do("tap listOutlet 1", "screen");
            Assert.Contains("fragment MapsDetailFragment in frame_layout", details);
            Assert.Contains("txtOutletName TextView \"Petaling Jaya Showroom\"", details);
        }

        [Fact]
        public void PinOpensDetailsWithAwardDialerAndNavigation()
        {
            var phone = AtMap();
            // Pin 2 of the sales list; the details page then shows that outlet as its own single
            // pin.
            var details = phone.Do("marker 2", "screen");
            Assert.Contains("fragment MapsDetailFragment in frame_layout", details);
            Assert.Contains("txtOutletName TextView \"Johor Bahru Auto Hub\"", details);
            Assert.Contains("txtAddress1 TextView \"5 Jalan Tebrau\"", details);
            Assert.Contains("txtDetailHour TextView \"Open From 08:30 to 17:30\"", details);
            Assert.Contains("txtDetailDays TextView \"Mon - Sat\"", details);
            Assert.Contains("txtDays TextView \"Sales, Service, Stockist\"", details);
            Assert.Contains("imageAwardLogo ImageViewAsync uri=https://media-store.example/awards/out004.png", details);
            Assert.Contains("[intent] android.intent.action.DIAL tel:07-33301234", phone.Do("tap txtPhone"));
            // On the details page the only pin is index 0. Tapping it hands the outlet's
            // coordinates to a geo view intent instead of opening another page.
            Assert.Contains("[intent] android.intent.action.VIEW geo:1.4927,103.7414", phone.Do("marker 0"));
            Assert.Contains("fragment MapsFragment in frame_layout", phone.Do("back", "screen"));

            // with no network the details still open, without the award badge
            details = phone.Do("offline", "marker 1", "online", "screen");
            Assert.DoesNotContain("[crash]", details);
            Assert.Contains("txtOutletName TextView \"Petaling Jaya Showroom\"", details);
        }

        [Fact]
        public void PinsAndDetailsKeepTheStoredCoordinatesInACommaDecimalLanguage()
        {
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            // German formats decimals with a comma, so any coordinate formatted through the
            // current culture would read 1,4927 and fail the matches below.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The Phone is built after the culture is set, so threads it starts without their
                // own culture take the new default.
                var phone = AtMap();
                Assert.Contains("[2] marker \"Johor Bahru Auto Hub\" snippet=\"OUT004\" at 1.4927,103.7414", phone.Do("screen"));
                Assert.Contains("[0] marker \"Johor Bahru Auto Hub\" at 1.4927,103.7414", phone.Do("marker 2", "screen"));
                Assert.Contains("[intent] android.intent.action.VIEW geo:1.4927,103.7414", phone.Do("marker 0"));
            }
            finally { CultureInfo.DefaultThreadCurrentCulture = culture; }
        }
    }
}
