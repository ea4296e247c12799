/*
 * Estimates a flat-rate monthly car loan instalment from products stored in the local SQLite
 * database. OnCreateView reads the Product table once and fills four cascading spinners (model,
 * variant, color, region), each headed by a localized prompt. Picking a wider choice rebuilds the
 * narrower spinners' option lists. Choosing a region looks up a matching price and writes it, plus
 * a 10% down payment, into the form. Those text changes fire the TextChanged handlers, which store
 * parsed values in carp, downp, intr and loanp and then call carLoanCalculation, which works from
 * those fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;

using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;

using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Text;

using SQLite;

using WELVONOR.Net.Helpers;
using WELVONOR.Net.Services;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    public class LoanCalculator : Fragment
    {
        /// <summary>
        /// The same database file under the personal documents folder is opened again in
        /// spinnerLocation_ItemSelected for the price lookup.
        /// </summary>
        string dbPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "welvonor.db");
        TextView carPriceModel;
        EditText downPaymentModel, interestRateModel, loanPeriodModel;

        /// <summary>
        /// Current cascade choices. An empty string means nothing has been picked at that level yet
        /// or it was cleared by a wider selection.
        /// </summary>
        string model = string.Empty, variant = string.Empty, color = string.Empty, location = string.Empty, price = string.Empty;

        TextView monthlyInstallment;
        /// <summary>
        /// Annual interest rate in percent, so 4 means 4%. The interest handler falls back to this
        /// default when its box cannot be parsed.
        /// </summary>
        decimal intr = 4;
        decimal onePercent = 0.01M;
        /// <summary>
        /// Share of the car price pre-filled as down payment: a price of 100,000 gives 10,000.
        /// </summary>
        decimal downPaymentShare = 0.1M;
        decimal carp, downp;
        decimal monthsPerYear = 12M;
        /// <summary>
        /// Loan period in years, converted to months by multiplying with monthsPerYear.
        /// </summary>
        decimal loanp = 9M;

        /// <summary>
        /// Option values for each spinner without the prompt entry. Spinner position n maps to
        /// index n - 1, so these lists must be replaced together with the adapter built from them.
        /// </summary>
        List<string> carModel;
        List<string> carVariant;
        List<string> carColor;
        List<string> carLocation;

        public static LoanCalculator NewInstance()
        {
            return new LoanCalculator { Arguments = new Bundle() };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The sync is started but not awaited, so the product query below reads whatever the
            // database holds at that moment.
            Task.Run(async () =>
            {
                await SoldaTixDataManager.DefaultManager.LoanCalcSyncAsync();
            });
            View view = inflater.Inflate(Resource.Layout.fragment_loan_calculator, container, false);
            monthlyInstallment = view.FindViewById<TextView>(Resource.Id.monthlyInstallment);
            carPriceModel =  view.FindViewById<TextView>(Resource.Id.carPriceModel);
            downPaymentModel = view.FindViewById<EditText>(Resource.Id.downPaymentModel);
            interestRateModel = view.FindViewById<EditText>(Resource.Id.interestRateModel);
            loanPeriodModel = view.FindViewById<EditText>(Resource.Id.loanPeriodModel);
            monthlyInstallment.SetTextColor(Android.Graphics.Color.DarkBlue);
            carPriceModel.SetTextColor(Android.Graphics.Color.DarkBlue);
            // Both displays start at 0.00 before any TextChanged handler is attached, so these
            // assignments do not trigger a calculation.
            monthlyInstallment.Text = "0.00";
            carPriceModel.Text = "0.00";
            carPriceModel.TextChanged += carPriceModel_TextChanged;
            downPaymentModel.TextChanged += downPaymentModel_TextChanged;
            interestRateModel.TextChanged += interestRateModel_TextChanged;
            loanPeriodModel.TextChanged += loanPeriodModel_TextChanged;

            var connection = new SQLiteConnection(dbPath);
            var tempModel = connection.Table<Product>().ToList();

            // Models are ordered by the smallest Sort value among their active products. For
            // example, model A with Sort 3 and 7 and model B with Sort 5 yield A (3) before B (5).
            var ModelGroup = tempModel.Where(x => x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).ToList()
                .GroupBy(models => models.Model)
                .Select(modelGroup => new
                {
                    Model = modelGroup.Key,
                    Sort = modelGroup.Min(x => x.Sort)
                });
            carModel = ModelGroup.OrderBy(s => s.Sort).Select(s => s.Model).ToList();
            var modelList = new List<string>();
            // Any language setting other than "en" gets the Malay prompt. The prompt always sits
            // at position 0, ahead of the real options.
            if (Settings.LocaleLanguage == "en")
            {
                modelList.Add("Select Car Model");
            }
            else
            {
                modelList.Add("Pilih Model Kereta");
            }
            modelList.AddRange(carModel);
            ArrayAdapter modelAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, modelList);

            // The initial variant list filters on status only. The model handler later replaces it
            // with a list filtered by model and Deleted.
            carVariant = tempModel.Where(x => x.Status.ToUpper() == "ACTIVE").Select(s => s.Variant).Distinct().ToList();
            var varList = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                varList.Add("Select Variant");
            } else {
                varList.Add("Pilih Varian");
            }
            varList.AddRange(carVariant);
            ArrayAdapter VariantAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, varList);

            carColor = tempModel.Where(x => x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).Select(s => s.Color).Distinct().ToList();
            var colorList = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                colorList.Add("Select Color Type");
            }
            else
            {
                colorList.Add("Pilih Jenis Warna");
            }
            colorList.AddRange(carColor);
            ArrayAdapter ColorTypeAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, colorList);

            // The shared list is re-sorted by Location here. The handlers below capture this
            // variable, so every region list they build follows this order.
            tempModel = tempModel.OrderBy(s => s.Location).ToList();
            carLocation = tempModel.Where(x => x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).Select(s => s.Location).Distinct().ToList();
            var locationList = new List<string>();
            if (Settings.LocaleLanguage == "en")
            {
                locationList.Add("Select Region");
            }
            else
            {
                locationList.Add("Pilih Kawasan");
            }
            locationList.AddRange(carLocation);
            ArrayAdapter LocationAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, locationList);

            Spinner spinnerModel = view.FindViewById<Spinner>(Resource.Id.spinner_model);
            spinnerModel.Adapter = modelAdapter;

            Spinner spinnerVariant = view.FindViewById<Spinner>(Resource.Id.spinner_variant);
            spinnerVariant.Adapter = VariantAdapter;

            Spinner spinnerColorType = view.FindViewById<Spinner>(Resource.Id.spinner_colorType);
            spinnerColorType.Adapter = ColorTypeAdapter;

            Spinner spinnerLocation = view.FindViewById<Spinner>(Resource.Id.spinner_Location);
            spinnerLocation.Adapter = LocationAdapter;
            spinnerLocation.ItemSelected += spinnerLocation_ItemSelected;

            spinnerModel.ItemSelected += (sender, e) =>
            {
                // Position 0 is the prompt, so the stored model stays unchanged. The lists below
                // are still rebuilt from the previous model value.
                if (e.Position > 0)
                {
                    model = carModel[e.Position - 1].ToString();
                }
                // A new model makes any earlier variant and color stale. Clearing them keeps the
                // location lookup from combining old choices with the new model.
                variant = color = string.Empty;

                // Variant, color and region options are all narrowed to the chosen model. Each new
                // adapter replaces the old one, which resets that spinner to its prompt.
                carVariant = tempModel.Where(x => x.Model == model && x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).Select(s => s.Variant).Distinct().ToList();
                List<string> selVariant = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selVariant.Add("Select Variant");
                }
                else
                {
                    selVariant.Add("Pilih Varian");
                }
                selVariant.AddRange(carVariant);
                VariantAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selVariant);

                carColor = tempModel.Where(x => x.Model == model && x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).Select(s => s.Color).Distinct().ToList();
                List<string> selColor = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selColor.Add("Select Color Type");
                }
                else
                {
                    selColor.Add("Pilih Jenis Warna");
                }
                selColor.AddRange(carColor);
                ColorTypeAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selColor);

                carLocation = tempModel.Where(x => x.Model == model && x.Status.ToUpper() == "ACTIVE" && x.Deleted == false).Select(s => s.Location).Distinct().ToList();
                List<string> selLocation = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selLocation.Add("Select Region");
                }
                else
                {
                    selLocation.Add("Pilih Kawasan");
                }
                selLocation.AddRange(carLocation);
                LocationAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selLocation);

                spinnerVariant.Adapter = VariantAdapter;
                spinnerColorType.Adapter = ColorTypeAdapter;
                spinnerLocation.Adapter = LocationAdapter;
            };

            spinnerVariant.ItemSelected += (sender, e) =>
            {
                // The offset by one matches the prompt entry, so carVariant must be the list that
                // fed the adapter currently shown.
                if (e.Position > 0)
                {
                    variant = carVariant[e.Position - 1].ToString();
                }
                // Only the color is cleared. The model stays, because the variant list was derived
                // from it.
                color = string.Empty;

                carColor = tempModel.Where(s => s.Model == model && s.Variant == variant && s.Status.ToUpper() == "ACTIVE" && s.Deleted == false).Select(s => s.Color).Distinct().ToList();
                List<string> selColor = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selColor.Add("Select Color Type");
                }
                else
                {
                    selColor.Add("Pilih Jenis Warna");
                }
                selColor.AddRange(carColor);
                ColorTypeAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selColor);

                carLocation = tempModel.Where(s => s.Model == model && s.Variant == variant && s.Status.ToUpper() == "ACTIVE" && s.Deleted == false).Select(s => s.Location).Distinct().ToList();
                List<string> selLocation = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selLocation.Add("Select Region");
                }
                else
                {
                    selLocation.Add("Pilih Kawasan");
                }
                selLocation.AddRange(carLocation);
                LocationAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selLocation);

                spinnerColorType.Adapter = ColorTypeAdapter;
                spinnerLocation.Adapter = LocationAdapter;
            };

            spinnerColorType.ItemSelected += (sender, e) =>
            {
                if (e.Position > 0)
                {
                    color = carColor[e.Position - 1].ToString();
                }

                // With model, variant and color fixed, only the region list is narrowed. Its
                // entries are what spinnerLocation_ItemSelected indexes into.
                carLocation = tempModel.Where(s => s.Model == model && s.Variant == variant && s.Color == color && s.Status.ToUpper() == "ACTIVE" && s.Deleted == false).Select(s => s.Location).Distinct().ToList();
                List<string> selLocation = new List<string>();
                if (Settings.LocaleLanguage == "en")
                {
                    selLocation.Add("Select Region");
                }
                else
                {
                    selLocation.Add("Pilih Kawasan");
                }
                selLocation.AddRange(carLocation);
                LocationAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleDropDownItem1Line, selLocation);

                spinnerLocation.Adapter = LocationAdapter;
            };
            return view;
        }

        void loanPeriodModel_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // Any unparsable or empty entry resets the period to the 9-year default rather than 0,
            // so clearing the box still gives a result.
            if (!decimal.TryParse(loanPeriodModel.Text, out loanp))
            {
                loanp = 9;
            }
            carLoanCalculation();
        }

        void interestRateModel_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            if (!decimal.TryParse(interestRateModel.Text, out intr))
            {
                intr = 4;
            }
            carLoanCalculation();
        }

        void downPaymentModel_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            if (!decimal.TryParse(downPaymentModel.Text, out downp))
            {
                // An empty or invalid down payment counts as none, so the whole price is financed.
                downp = 0;
            }
            carLoanCalculation();
        }

        void carPriceModel_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // An empty field is ignored, keeping the last carp. Otherwise the text, including the
            // grouped value written by the region handler, is parsed as the car price.
            if (carPriceModel.Length() > 0)
            {
                carp = decimal.Parse(carPriceModel.Text);
                carLoanCalculation();
            }
        }


        void spinnerLocation_ItemSelected(object sender, global::Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Only real regions (position 1 and up) trigger a price lookup. The prompt leaves the
            // form untouched.
            if (e.Position > 0)
            {
                location = carLocation[e.Position - 1].ToString();
                // The product table is re-read here rather than reusing the list built in
                // OnCreateView.
                var tempModel = new SQLiteConnection(dbPath).Table<Product>().ToList();

                // Takes the price of the first active product matching all four choices.
                string price = tempModel.Where(s => s.Model == model && s.Variant == variant && s.Color == color && s.Location == location && s.Status.ToUpper() == "ACTIVE" && s.Deleted == false).Select(s => s.Price).FirstOrDefault().ToString();

                decimal carPrice = (Convert.ToDecimal(price));
                // Setting the price first fires carPriceModel_TextChanged, updating carp before
                // the down payment below changes downp. Each assignment recalculates the
                // instalment.
                carPriceModel.Text = carPrice.ToString("#,###,##0.#0");

                downPaymentModel.Text = (carPrice * downPaymentShare).ToString("#,###,##0.#0");

            }
        }

        void carLoanCalculation()
        {
            if (!string.IsNullOrEmpty(carPriceModel.Text))
            {
                // Skips the calculation while the displayed price is zero, such as the initial
                // 0.00.
                if (decimal.Parse(carPriceModel.Text) > 0)
                {
                    // With price 100,000, down payment 10,000, rate 4 and period 9: p = 90,000, r
                    // = 0.04 and t = 108 months.
                    var p = decimal.Subtract(carp, downp);
                    var r = decimal.Multiply(intr, onePercent);
                    var t = decimal.Multiply(loanp, monthsPerYear);

                    // Flat interest on the full principal for the whole term: 90,000 × 0.04 × 108
                    // / 12 = 32,400.
                    var temp = decimal.Divide(decimal.Multiply(decimal.Multiply(p, r), t), monthsPerYear);
                    // Instalment spreads principal plus total interest evenly over every month:
                    // (90,000 + 32,400) / 108 = 1,133.33. A loan period of 0 leaves the last result.
                    if (t == 0) return;
                    var mi = decimal.Divide(decimal.Add(p, temp), t);

                    monthlyInstallment.Text = mi.ToString("#,###,##0.#0");

                }
            }
        }
    }
}
