/*
 * Signs in as the test-data owner and drives My Car through Phone. It checks the car card and its
 * voucher, recall, top-up and history buttons, adding and removing a car, and service history.
 * Several tests also read or change rows in Phone.Backend.Store directly, either to check the
 * orders and deletions the app caused or to set a SIM balance. Those rows are shared, so the
 * balance test puts its values back. Offline steps are paired with online in the same call and
 * check that failures show a reason instead of a crash.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Backend;
using Xunit;

namespace WELVONOR.Tests
{
    // Covers My car (cars, recalls and vouchers), data top-up, service history.
    // testdata.json: zul@example.com owns JQK5678 (head unit with a SIM, a voucher) and VBN3030 (a recall).
    public class MyCarTests
    {
        /// <summary>
        /// ICCID of the SIM in the first car's head unit; the balance row and the top-up orders are
        /// matched on it.
        /// </summary>
        const string Sim = "8960012345678901234";

        // Signed in as Zulkifli, on My Car (drawer), the vehicle-details tab showing.
        static Phone MyCar()
        {
            var phone = new Phone();
            phone.Do("tap skip", "type EdtEmail zul@example.com", "type EdtPassword Garage88", "tap loginButton", "menu myCarItem");
            return phone;
        }

        /// <summary>
        /// Regex.Escape makes the brackets and dots in part literal, so this counts plain,
        /// non-overlapping occurrences.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void SignedOutTheDrawerItemAndTheHomeTileAskForLogin()
        {
            var phone = new Phone();
            phone.Do("tap skip", "tap skipButton");
            Assert.Contains("activity LoginActivity", phone.Do("menu myCarItem", "screen"));
            // Back from the login screen returns to Home, where the Home tile takes the same path
            // as the drawer item.
            Assert.Contains("activity LoginActivity", phone.Do("back", "tap btn_mycar", "screen"));
        }

        [Fact]
        public void CarCardShowsTheChosenCarAndItsVouchersAndRecalls()
        {
            var phone = MyCar();
            var shown = phone.Do("screen");
            Assert.Contains("fragment MyCarTab in frame_layout", shown);
            // Picking index 1 shows the first car, so the second car's entry sits at index 2.
            Assert.Contains("[2] text1 CheckedTextView \"VBN3030\"", shown);
            shown = phone.Do("pick Model 1", "screen");
            foreach (var line in new[] { "txtViewRegNo TextView \"JQK5678\"", "txtViewOwner TextView \"Zulkifli\"", "txtViewModel TextView \"MOTORCO X50 1.5T FLAGSHIP\"",
                "txtViewChassisNo TextView \"MCXBT3LNRKB000202\"", "txtViewServiceBranch TextView \"Johor Bahru Auto Hub\"", "txtViewMileage TextView \"21877\"" })
                Assert.Contains(line, shown);
            // Exactly one disclaimer may open per tap, so a second, stacked dialog fails this
            // check.
            Assert.Equal(1, Count(phone.Do("tap CarList 0 viewVoucherButton"), "[dialog] Disclaimer"));
            shown = phone.Do("dialog OK", "screen");
            Assert.Contains("fragment ServiceVoucherFrag in frame_layout", shown);
            Assert.Contains("Free Labour Voucher - RM 60.00", shown);
            shown = phone.Do("back", "pick Model 2", "tap CarList 0 serviceRecallBtn", "screen");
            Assert.Contains("fragment ServiceRecallFrag in frame_layout", shown);
            Assert.Contains("RC2026-09 - Inspect rear seat belt anchor", shown);
        }

        [Fact]
        public void AddedCarShowsAfterTheResyncAndRemoveDeletesIt()
        {
            var phone = MyCar();
            // A registration number alone is not enough; the chassis number must also be given.
            Assert.Contains("[toast] Please enter chassis number", phone.Do("tap Add_device", "type txtAddCarRegNo wxy1234", "tap btnAddCarSave"));
            // The new car becomes the third entry, after the two from the test data, and its
            // details show once the list is loaded again.
            var shown = phone.Do("type txtAddCarChassis mcxbt3lnrkb000101", "tap btnAddCarSave", "pick Model 3", "screen");
            Assert.Contains("[toast] Success", shown);
            Assert.Contains("txtViewModel TextView \"MOTORCO SAGA 1.3 STANDARD MT\"", shown);
            Assert.Contains("serviceRecallBtn Button", shown);

            phone.Do("tap CarList 0 itemDelMyCar", "dialog CANCEL");
            // Cancel keeps the car, and the registration typed in lower case is shown in upper
            // case.
            Assert.Contains("txtViewRegNo TextView \"WXY1234\"", phone.Do("screen"));
            // with no network the removal fails with its reason and the car stays
            shown = phone.Do("offline", "tap CarList 0 itemDelMyCar", "dialog REMOVE", "online", "screen");
            Assert.DoesNotContain("[crash]", shown);
            Assert.Contains("[toast] Connection refused", shown);
            // Only the last screen dump, from the final "activity " onward, is checked, so loading
            // text in earlier dumps of the same output does not count.
            Assert.DoesNotContain("Loading... Please wait...", shown.Substring(shown.LastIndexOf("activity ")));
            Assert.Contains("txtViewRegNo TextView \"WXY1234\"", shown);
            shown = phone.Do("tap CarList 0 itemDelMyCar", "dialog REMOVE", "screen");
            Assert.Contains("[toast] Success", shown);
            Assert.Contains("fragment MyCarTab in frame_layout", shown);
            Assert.DoesNotContain("\"WXY1234\"", shown);
            // Removed rows stay in the store and report as deleted, and every row for this owner
            // and registration must do so.
            Assert.All(Phone.Backend.Store.Rows("MyCarList").Where(c => Store.Is(c, "Email", "zul@example.com") && Store.Is(c, "RegNo", "WXY1234")),
                c => Assert.True(Store.Deleted(c)));
        }

        [Fact]
        public void TopUpEndsUnpaidAndTryAgainReturnsToTheOffers()
        {
            var phone = MyCar();
            var shown = phone.Do("pick Model 1", "tap CarList 0 topUpButton", "screen");
            Assert.Contains("fragment Topupdetails in frame_layout", shown);
            Assert.Contains("onegbtext TextView \"RM 9.50\"", shown);
            Assert.Contains("topupphone TextView \"0171234567\"", shown);
            Assert.Contains("fragment Topupdetails in frame_layout", phone.Do("tap topup3gb", "tap btnback_confr_topup", "screen"));

            // The order count is taken first, so the check below shows that a confirm without a
            // payment method writes no order.
            int orders = Phone.Backend.Store.Rows("TPOrderHistory").Count;
            shown = phone.Do("tap topup5gb", "tap btnConfirm_order_topup", "screen");
            Assert.Contains("[toast] Please select payment method", shown);
            Assert.Contains("txt_Amount_confr TextView \"31.50\"", shown);
            Assert.Equal(orders, Phone.Backend.Store.Rows("TPOrderHistory").Count);

            shown = phone.Do("pick ddltopupGateway 1", "tap btnConfirm_order_topup", "screen");
            Assert.Contains("fragment TopupFailed in frame_layout", shown);
            Assert.Contains("was Unsuccessful", shown);
            // This payment ends unsuccessful, yet an order row is still written, carrying the
            // registration, the SIM's ICCID, the offer and a payment status.
            var order = Phone.Backend.Store.Rows("TPOrderHistory").Last();
            Assert.Equal(new[] { "JQK5678", Sim, "29902102", "3" }, new[] { "RegNo", "IccId", "OfferId", "PaymentStatus" }.Select(k => Store.Get(order, k)));
            Assert.Contains("fragment Topupdetails in frame_layout", phone.Do("tap viewInternet", "screen"));

            // with no network the offers screen falls back to its own prices and an unknown balance
            shown = phone.Do("tap topup3gb", "offline", "tap btnback_confr_topup", "online", "screen");
            Assert.DoesNotContain("[crash]", shown);
            Assert.Contains("topupbalance TextView \"-- GB\"", shown);
            Assert.Contains("threegbtext TextView \"RM 21.00\"", shown);
        }

        [Fact]
        public void TopUpPaidShowsThankYouAndTheOrderHistory()
        {
            var phone = MyCar();
            // Set before the purchase, so the payment this test makes is reported as paid.
            Phone.Backend.Paid = true;
            var shown = phone.Do("pick Model 1", "tap CarList 0 topUpButton", "tap topup1gb", "pick ddltopupGateway 2", "tap btnConfirm_order_topup", "screen");
            Assert.Contains("fragment Topupthankyou in frame_layout", shown);
            Assert.Contains("was Successful", shown);
            var order = Store.Get(Phone.Backend.Store.Rows("TPOrderHistory").Last(), "OrderNo");

            shown = phone.Do("tap viewHistory", "screen");
            Assert.Contains("fragment TopupHistory in frame_layout", shown);
            // Order numbers are read in screen order: the new order comes first, and the two
            // seeded orders end the list.
            var rows = Regex.Matches(shown, "dateNum TextView \"(\\w+)\"").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(order, rows[0]);
            Assert.Equal(new[] { "TP2511300002", "TP2510050001" }, rows.TakeLast(2));
            // The \s+ gaps let the three fields sit on separate lines but keep them in this order
            // within one row, so status, payment and description are checked together.
            Assert.Matches("topupStatus TextView \"Completed\"\\s+paymentStatus TextView \"Success\"\\s+orderDesc TextView \"\\w*\\(1G\\)\"", shown);
            Assert.Matches("topupStatus TextView \"Created\"\\s+paymentStatus TextView \"Rejected\"", shown);
        }

        [Fact]
        public void ServiceHistoryListsRecordsNewestFirstAndARecordsDetails()
        {
            var phone = MyCar();
            phone.Do("page tabviewpager 1");
            Assert.Contains("[toast] Sorry, No service record found!", phone.Do("pick pnlModel 2"));
            var shown = phone.Do("pick pnlModel 1", "screen");
            var ros = Regex.Matches(shown, "tvTask TextView \"(\\w+)\"").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "RO26082003", "RO26021805" }, ros);

            shown = phone.Do("tap listService 0", "screen");
            Assert.Contains("fragment ServiceHistDetails in frame_layout", shown);
            foreach (var line in new[] { "- TextView \"ENGINE OIL 0W-20\"", "resDate TextView \"20/08/2026\"", "resWorkshop TextView \"Johor Bahru Auto Hub\"",
                "resMileage TextView \"21877\"", "resTInvoice TextView \"389.00\"", "resAdviser TextView \"FARID\"" })
                Assert.Contains(line, shown);
            // This record has no delete icon; only lines the user adds get one, as the steps below
            // show.
            Assert.DoesNotContain("ic_action_close_s", shown);

            // a line the user adds shows with a delete button, which removes it
            phone.Do("back", "page tabviewpager 1", "tap imgAddJob", "tap txtAddServiceDate", "date 2025 1 6", "type txtAddServiceWorkshop Home garage",
                "type txtAddServiceMileage 23,100 km", "type txtAddServiceDescription WIPER BLADES", "type txtAddServiceAmount 45.50");
            // A mileage with a thousands comma and a unit is refused, while plain digits are
            // accepted next.
            Assert.Contains("[toast] Please enter mileage", phone.Do("tap btnAddServiceSave"));
            Assert.Contains("[toast] Success", phone.Do("type txtAddServiceMileage 9000", "tap btnAddServiceSave"));
            // The added record is dated in 2025, before both 2026 records, so newest-first order
            // puts it third, at index 2.
            shown = phone.Do("page tabviewpager 1", "pick pnlModel 1", "tap listService 2", "screen");
            Assert.Contains("resWorkshop TextView \"Home garage\"", shown);
            Assert.Contains("ImageButton src=@drawable/ic_action_close_s", shown);
            // The delete button sits inside the record on the details page; offline the delete
            // fails and the record remains.
            shown = phone.Do("offline", "tap serviceinfo 0 ImageButton", "online", "screen");
            Assert.DoesNotContain("[crash]", shown);
            Assert.Contains("[toast] Connection refused", shown);
            Assert.Contains("resWorkshop TextView \"Home garage\"", shown);
            Assert.Contains("[toast] Success", phone.Do("tap serviceinfo 0 ImageButton"));
            // The latest row with this workshop is the one just added, and it stays in the store
            // marked deleted.
            Assert.True(Store.Deleted(Phone.Backend.Store.Rows("MyServiceList").Last(r => Store.Is(r, "OutletName", "Home garage"))));
        }

        [Fact]
        public void BalanceIsShownInGbFromOneGbAndInMbBelow()
        {
            var phone = MyCar();
            // The balance row is found by ICCID and changed in place, so finally restores both
            // fields for the other tests.
            var sim = Phone.Backend.Store.Rows("SimBalance").Single(r => Store.Is(r, "iccid", Sim));
            var kept = Store.Get(sim, "balance");
            try
            {
                // Balances count 1,048,576 to a gigabyte: 2,621,440 gives 2.50GB and 1,048,576
                // gives 1.00GB. Below one gigabyte the figure is thousandths of a gigabyte, cut
                // down: 524,288 is 0.5, giving 500MB, and 1,048,575 is 0.999999, giving 999MB.
                foreach (var (kb, shown) in new[] { ("2621440", "2.50GB"), ("1048576", "1.00GB"), ("1048575", "999MB"), ("524288", "500MB") })
                {
                    Store.Set(sim, "balance", kb);
                    // The back at the end returns to the card, so the next pass can open the
                    // top-up page again.
                    Assert.Contains($"topupbalance TextView \"{shown}\"", phone.Do("pick Model 1", "tap CarList 0 topUpButton", "screen", "back"));
                }
                // With no balance row for the car's SIM the lookup fails, which shows as an error
                // dialog and an unknown balance.
                Store.Set(sim, "iccid", "none");
                var none = phone.Do("pick Model 1", "tap CarList 0 topUpButton", "screen");
                Assert.Contains("[dialog] Oppss..Something is wrong", none);
                Assert.Contains("topupbalance TextView \"-- GB\"", none);
            }
            finally
            {
                Store.Set(sim, "iccid", Sim);
                Store.Set(sim, "balance", kept);
            }
        }

        [Fact]
        public void CardShowsTopUpAndHistoryForAHeadUnitSimAndRecallOrVoucherWhenTheCarHasThem()
        {
            var phone = MyCar();
            var buttons = new[] { "topUpButton", "viewHistoryButton", "serviceRecallBtn", "viewVoucherButton" };
            var shown = phone.Do("pick Model 1", "screen");
            // The first car has a head unit SIM and a voucher, so top-up, history and voucher show
            // and recall does not.
            Assert.Equal(new[] { true, true, false, true }, buttons.Select(b => shown.Contains(b + " Button")));
            shown = phone.Do("pick Model 2", "screen");
            Assert.Equal(new[] { false, false, true, false }, buttons.Select(b => shown.Contains(b + " Button")));
            // with no network the card still shows, without the buttons its lookups would show
            shown = phone.Do("offline", "pick Model 1", "online", "screen");
            Assert.DoesNotContain("[crash]", shown);
            Assert.Contains("txtViewRegNo TextView \"JQK5678\"", shown);
            Assert.Equal(new[] { false, false, false, false }, buttons.Select(b => shown.Contains(b + " Button")));
        }
    }
}
