/*
 * Drives the loan calculator through Phone commands and checks the text that "screen" returns. It
 * covers the cascading model, variant, colour and region pickers, the car price, the prefilled
 * down payment and the flat-interest monthly instalment. Each test builds its own Phone through
 * Loan, so nothing carries over between tests.
 */
using Xunit;

namespace WELVONOR.Tests
{
    public class LoanTests
    {
        // The loan calculator from the drawer, skipping sign-in; with a model, variant, colour and region picked when given.
        static Phone Loan(params string[] picks)
        {
            var phone = new Phone();
            phone.Do("tap skip", "tap skipButton", "menu loanItem");
            string[] spinners = { "spinner_model", "spinner_variant", "spinner_colorType", "spinner_Location" };
            // Picks are matched to the spinners by position, so the first pick always goes to the
            // model spinner and at most four picks fit. Each pick is an index string, passed
            // through as given.
            for (int i = 0; i < picks.Length; i++) phone.Do("pick " + spinners[i] + " " + picks[i]);
            return phone;
        }

        [Fact]
        public void DrawerLoanItemPricesTheChosenCarAndItsInstalment()
        {
            var phone = Loan();
            var screen = phone.Do("screen");
            Assert.Contains("[1] text1 TextView \"X50\"\n", screen);
            Assert.Contains("[3] text1 TextView \"SAGA\"\n", screen);
            // A model name that must not appear among the calculator's model entries.
            Assert.DoesNotContain("PREVE", screen);

            screen = phone.Do("pick spinner_model 3", "pick spinner_variant 2", "screen");
            // Variant 2 of model 3 narrows the colour list, so one colour is offered and another
            // is left out.
            Assert.Contains("[2] text1 TextView \"Jet Grey\"\n", screen);
            Assert.DoesNotContain("Ruby Red", screen);

            screen = phone.Do("pick spinner_colorType 2", "pick spinner_Location 2", "screen");
            Assert.Contains("spinner_Location Spinner selected=2 \"Peninsular\"", screen);
            Assert.Contains("carPriceModel TextView \"40,490.00\"", screen);
            // The down payment field is prefilled with a tenth of the price, so 40,490 gives
            // 4,049. That leaves 36,441 to finance at the default rate and period.
            Assert.Contains("downPaymentModel EditText \"4,049.00\"", screen);
            // (36,441 + 36,441 x 4 % x 9) / 108
            Assert.Contains("monthlyInstallment TextView \"458.89\"", screen);

            // Another model: its variant must be chosen again, and then its colour, before any region is offered.
            screen = phone.Do("pick spinner_model 4", "screen");
            // The trailing newline and the next widget's name pin the colour spinner to its
            // placeholder alone, so no colours from the earlier model remain.
            Assert.Contains("spinner_colorType Spinner selected=0 \"Select Color Type\"\n            [0] text1 TextView \"Select Color Type\"\n          spinner_Location", screen);
            screen = phone.Do("pick spinner_variant 1", "screen");
            Assert.Contains("spinner_Location Spinner selected=0 \"Select Region\"\n            [0] text1 TextView \"Select Region\"\n          carPriceModel", screen);
        }

        [Fact]
        public void InstalmentIsFlatInterestOnPriceLessDownPaymentOverTheMonths()
        {
            // X50 Flagship, Snow White, Peninsular: 113,300.
            var phone = Loan("1", "1", "1", "2");
            var screen = phone.Do("type downPaymentModel 13300", "type interestRateModel 5", "type loanPeriodModel 5", "screen");
            Assert.Contains("carPriceModel TextView \"113,300.00\"", screen);
            // (100,000 + 100,000 x 5 % x 5) / 60
            Assert.Contains("monthlyInstallment TextView \"2,083.33\"", screen);
            // (100,000 + 100,000 x 5 % x 2) / 24
            Assert.Contains("monthlyInstallment TextView \"4,583.33\"", phone.Do("type loanPeriodModel 2", "screen"));

            // A zero period is accepted without a crash and leaves the last instalment, from the
            // two-year period, on screen.
            screen = phone.Do("type loanPeriodModel 0", "screen");
            Assert.DoesNotContain("[crash]", screen);
            Assert.Contains("monthlyInstallment TextView \"4,583.33\"", screen);
        }

        [Fact]
        public void EmptyFieldsFallBackToNoDownPaymentFourPercentAndNineYears()
        {
            var phone = Loan("1", "1", "1", "2");
            // The fields below are cleared one after another, so each step keeps the defaults of
            // the fields already cleared: first nine years, then also four percent, then also no
            // down payment.
            phone.Do("type downPaymentModel 13300", "type interestRateModel 5", "type loanPeriodModel 5");
            // (100,000 + 100,000 x 5 % x 9) / 108
            Assert.Contains("monthlyInstallment TextView \"1,342.59\"", phone.Do("type loanPeriodModel", "screen"));
            // (100,000 + 100,000 x 4 % x 9) / 108
            Assert.Contains("monthlyInstallment TextView \"1,259.26\"", phone.Do("type interestRateModel", "screen"));
            // (113,300 + 113,300 x 4 % x 9) / 108
            Assert.Contains("monthlyInstallment TextView \"1,426.74\"", phone.Do("type downPaymentModel", "screen"));
        }
    }
}
