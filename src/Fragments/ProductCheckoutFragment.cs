/*
 * Builds the checkout screen from the locally stored cart, shows the subtotal, tax, discount,
 * shipping and grand total, and submits the order. OnCreateView loads the cart synchronously
 * through GetProductList and then queues LoadAddresses on a thread-pool thread. LoadAddresses
 * fills both address spinners on the UI thread, and choosing a shipping address runs
 * getShippingValue, which asks the server for a shipping cost and recomputes the grand total. The
 * totals sit in static fields that these methods and the confirm-order handler all share. An order
 * is saved only after a billing address, a shipping address, a non-zero shipping cost and a
 * payment method are all in place; on success the user's cart entries are deleted and the payment
 * screen replaces this one.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Adapters;
using WELVONOR.Helpers;
using Newtonsoft.Json;
using WELVONOR.Net.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Fragment hosted in the activity's content frame; it reads the cart, addresses and shipping
    /// cost and hands the saved order on to the payment screen.
    /// </summary>
    public class ProductCheckoutFragment : AndroidX.Fragment.App.Fragment
    {
        protected Spinner billingASpinner;
        protected Spinner shippingASpinner;
        /// <summary>
        /// Address list from the server, re-sorted by id in LoadAddresses so that a spinner
        /// position is also an index into this list.
        /// </summary>
        private List<WELVONOR.Helpers.AddressCustomer> addressCustomerList;
        /// <summary>
        /// Filled by GetProductList before the adapter and the subtotal loop read it; a JavaList so
        /// it can be handed to the Android-side adapter.
        /// </summary>
        private Android.Runtime.JavaList<AddtoCartItem> addtoCartItemsList;
        protected TextView shippingview;
        protected TextView grandtotalview;
        /// <summary>
        /// Static totals shared by OnCreateView, getShippingValue and the confirm handler; the
        /// grand total is always recomputed as subtotal + tax + shipping + discount.
        /// </summary>
        public static decimal subtotal;
        public static decimal taxvalue;
        public static decimal discountValue;
        public static decimal shippingValue;
        public static decimal grandtotal;
        /// <summary>
        /// Becomes "order_" followed by the id returned by SaveOrder, and is passed to the payment
        /// screen as "Id".
        /// </summary>
        public static string pono = "";
        /// <summary>
        /// Set to the comma-joined unit price list after an order is saved.
        /// </summary>
        public static string amount = "";
        /// <summary>
        /// Grand total formatted with N2 when Confirm is pressed, passed to the payment screen as
        /// "Amount".
        /// </summary>
        public static string totalAmount = "";
        public static string paymentType = "";
        /// <summary>
        /// Default label, replaced by the first cart item's currency when the cart is not empty.
        /// </summary>
        public static string currency = "RM";
        /// <summary>
        /// Comma-joined product ids and quantities in the same order; for items 5 and 9 with
        /// quantities 1 and 3 they read "5,9" and "1,3".
        /// </summary>
        public static string ProductIds = "";
        public static string ProductQty = "";
        /// <summary>
        /// Empty until a spinner selection sets them; the confirm handler refuses to continue while
        /// either is empty.
        /// </summary>
        private string billingaddressId = string.Empty;
        private string shippingaddressId = string.Empty;
        /// <summary>
        /// Creates the fragment with an empty argument bundle.
        /// </summary>
        public static ProductCheckoutFragment NewInstance()
        {
            return new ProductCheckoutFragment { Arguments = new Bundle() };
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent, so the layout's root layout parameters are not applied
            // from the container.
            View view = inflater.Inflate(Resource.Layout.ProductCheckout, null);
            var editShippingAddressImage = view.FindViewById<ImageView>(Resource.Id.editshippingaddressimg);
            var editShippingAddress = view.FindViewById<ImageView>(Resource.Id.editshippingaddress);
            var addShippingAddress = view.FindViewById<ImageView>(Resource.Id.addshippingaddresslayout);
            var addShippingAddressImage = view.FindViewById<ImageView>(Resource.Id.addshippingaddresslayoutimg);
            this.billingASpinner = view.FindViewById<Spinner>(Resource.Id.billingAddressSpinner);
            this.shippingASpinner = view.FindViewById<Spinner>(Resource.Id.shippingAddressSpinner);

            var merchandisePolicy = view.FindViewById<TextView>(Resource.Id.textView2);
            merchandisePolicy.Click += MerchandisePolicy_Click;

            // Both edit icons open the address dialog; its DialogClosed event reloads the
            // addresses so the spinners show any change.
            editShippingAddressImage.Click += delegate
            {
                AddressDialog addressDialog = AddressDialog.NewInstance();
                addressDialog.DialogClosed += AddressDialog_DialogClosed;
                addressDialog.Show(FragmentManager, "dialog");
            };
            editShippingAddress.Click += delegate
            {
                AddressDialog addressDialog = AddressDialog.NewInstance();
                addressDialog.DialogClosed += AddressDialog_DialogClosed;
                addressDialog.Show(FragmentManager, "dialog");
            };
            addShippingAddress.Click += delegate
            {
            };
            addShippingAddressImage.Click += delegate
            {
            };
            // Must run before the adapter is created and before the subtotal loop, because both
            // read addtoCartItemsList.
            GetProductList();
            // The address request runs off the UI thread; LoadAddresses switches back with
            // RunOnUiThread before touching the spinners.
            System.Threading.ThreadPool.QueueUserWorkItem(o => LoadAddresses());
            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.your_placeholder);
            RecyclerView.LayoutManager mLayoutManager;
            mLayoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(mLayoutManager);
            ProductCheckoutAdapter mAdapter = new ProductCheckoutAdapter(Activity, addtoCartItemsList);

            recyclerView.SetAdapter(mAdapter);

            var subtotalview = view.FindViewById<TextView>(Resource.Id.subtotalvalue);
            subtotal = 0;
            // Sums each line's total price and builds the id and quantity lists; with lines of
            // 20.00 and 15.50 the subtotal is 35.50.
            foreach (var item in addtoCartItemsList)
            {
                subtotal += item.ProductTotalPrice;
                if (String.IsNullOrEmpty(ProductIds)) { ProductIds = item.ProductId.ToString(); ProductQty = item.ProductQuantity.ToString(); }
                else { ProductIds += "," + item.ProductId.ToString(); ProductQty += "," + item.ProductQuantity.ToString(); }

            }
            // Guards the index: with an empty cart the currency keeps its previous value.
            if (addtoCartItemsList.Count > 0)
            {
                currency = addtoCartItemsList[0].ProductCurrency;
            }
            // N2 uses the current culture with two decimals and group separators, so 1234.5 shows
            // as 1,234.50 under an English culture.
            subtotalview.Text = currency + " " + string.Format("{0:N2}", subtotal);

            // The tax rate is a percentage held as text with any quotes removed; at "0.00" the tax
            // is 0, while a rate of 6 on a subtotal of 100 would give 6.
            var taxrate = "0.00";

            taxrate = taxrate.Replace("\"", "");

            Convert.ToDecimal(taxrate);
            taxvalue = (subtotal * Convert.ToDecimal(taxrate)) / 100;


            shippingview = view.FindViewById<TextView>(Resource.Id.shippingvalue);
            var discountview = view.FindViewById<TextView>(Resource.Id.discountvalue);
            // Discount and shipping start at zero; shipping is filled in later by getShippingValue
            // once a shipping address is selected.
            discountValue = 0;
            discountview.Text = currency + " " + String.Format("{0:N2}", discountValue); ;
            shippingValue = 0;
            grandtotalview = view.FindViewById<TextView>(Resource.Id.grandTotalvalue);

            // With discount and shipping still zero, the first grand total shown equals subtotal
            // plus tax.
            grandtotal = subtotal + taxvalue + shippingValue + discountValue;
            grandtotalview.Text = currency + " " + string.Format("{0:N2}", grandtotal);



            // Index 0 is a prompt entry; the confirm handler detects "no choice" by comparing the
            // selected text with it.
            var paymentTypes = new Android.Runtime.JavaList<string>();
            paymentTypes.Add(0, "Payment Method");
            paymentTypes.Add(1, "Master/Visa Card");
            paymentTypes.Add(2, "American Express");
            var paymentTypeSpinner = view.FindViewById<Spinner>(Resource.Id.paymentTypeSpinner);
            var paymentTypeAdapter = new ArrayAdapter<string>(Activity,
                Android.Resource.Layout.SimpleListItem1, paymentTypes);
            paymentTypeSpinner.Adapter = paymentTypeAdapter;

            Button btnBack = view.FindViewById<Button>(Resource.Id.btnBack);
            // Goes back to the cart list by replacing the content frame and adding this
            // transaction to the back stack.
            btnBack.Click += delegate
             {
                 var frag = new ProductCartListFragment();
                 FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                 transaction.Replace(Resource.Id.contentFrame, frag);
                 transaction.AddToBackStack(null);
                 transaction.Commit();
             };
            Button confirmorder = view.FindViewById<Button>(Resource.Id.btnOrder);
            // Checks run in a fixed order, billing address, shipping address, shipping cost, then
            // payment method, and each failure shows a toast in English or the other locale and
            // stops.
            confirmorder.Click += delegate
             {

                 // Captured before any check, so the amount reflects the shipping cost known at
                 // the moment of the tap.
                 totalAmount = string.Format("{0:N2}", grandtotal);
                 if (!string.IsNullOrEmpty(billingaddressId))
                 {
                     if (!string.IsNullOrEmpty(shippingaddressId))
                     {
                         // A zero shipping cost means no estimate arrived yet or the request
                         // failed, since getShippingValue resets it to zero before each request.
                         if (shippingValue == 0)
                         {
                             if (Settings.LocaleLanguage == "en")
                             {
                                 Toast.MakeText(Activity, "Please contact Northwind Shop, unable to estimate your shipping cost!", ToastLength.Short).Show();
                             }
                             else { Toast.MakeText(Activity, "Sila hubungi Northwind Shop, tidak dapat menganggarkan kos penghantaran!", ToastLength.Short).Show(); }
                             return;
                         }
                         else
                         {
                             // Order details are built from the static totals and the cart list as
                             // they stand now.
                             ConfirmOrderDetails confirmOrderDetails = new ConfirmOrderDetails();
                             var userName = AddtoCartHelper.GetUserName();
                             confirmOrderDetails.email = userName;

                             confirmOrderDetails.orderStatusId = 10;
                             confirmOrderDetails.shippingStatusId = 10;
                             confirmOrderDetails.paymentStatusId = 10;
                             // Including-tax subtotal is subtotal plus tax; excluding-tax is the
                             // plain subtotal.
                             confirmOrderDetails.orderSubtotalInclTax = subtotal + taxvalue;
                             confirmOrderDetails.orderSubtotalExclTax = subtotal;
                             confirmOrderDetails.orderTax = taxvalue;
                             confirmOrderDetails.orderTotal = grandtotal;

                             // Rebuilds comma-joined id, price and quantity lists in cart order;
                             // prices use the invariant culture so their decimal point is a period
                             // and a comma only ever separates items.
                             var pid = "";
                             var pprice = "";
                             var pquantity = "";
                             foreach (var item in addtoCartItemsList)
                             {

                                 if (String.IsNullOrEmpty(pid) && String.IsNullOrEmpty(pprice) && String.IsNullOrEmpty(pquantity))
                                 {
                                     pid = item.ProductId.ToString(); pprice = item.ProductPrice.ToString(CultureInfo.InvariantCulture); pquantity = item.ProductQuantity.ToString();
                                 }
                                 else { pid += "," + item.ProductId.ToString(); pprice += "," + item.ProductPrice.ToString(CultureInfo.InvariantCulture); pquantity += "," + item.ProductQuantity.ToString(); }
                             }
                             confirmOrderDetails.productId = pid;
                             confirmOrderDetails.quantity = pquantity;
                             confirmOrderDetails.unitPriceInclTax = pprice;
                             // The same joined unit price list is sent for all four price fields.
                             confirmOrderDetails.unitPriceExclTax = pprice;
                             confirmOrderDetails.priceInclTax = pprice;
                             confirmOrderDetails.priceExclTax = pprice;
                             confirmOrderDetails.OrderShippingInclTax = shippingValue;
                             confirmOrderDetails.OrderShippingExclTax = shippingValue;
                             confirmOrderDetails.OrderSubTotalDiscountInclTax = discountValue;
                             confirmOrderDetails.OrderSubTotalDiscountExclTax = discountValue;
                             confirmOrderDetails.BillingAddress = billingaddressId;
                             confirmOrderDetails.ShippingAddress = shippingaddressId;

                             // The payment method is checked before the order is saved, so a
                             // missing payment choice leaves no saved order behind.
                             paymentType = paymentTypeSpinner.SelectedItem.ToString();
                             if (paymentType == "Payment Method")
                             {
                                 if (Settings.LocaleLanguage == "en") Toast.MakeText(Activity, "Please select payment method", ToastLength.Short).Show();
                                 else { Toast.MakeText(Activity, "Sila pilih kaedah pembayaran", ToastLength.Short).Show(); }
                                 confirmorder.Enabled = true;
                                 return;
                             }
                             // SaveOrder returns the new order id as text; "0" or an empty string
                             // is treated as failure below.
                             var result = ApiHelper.SaveOrder(confirmOrderDetails);
                             amount = pprice.ToString();


                             pono = "order_" + result;

                             // pono is never empty because of its prefix, so success really
                             // depends on result being non-empty and not "0".
                             if (!String.IsNullOrEmpty(pono) && result != "0" && result.Length > 0)
                             {
                                 // Deletes the user's cart entries and refreshes the cart badge on
                                 // the home activity with the new count.
                                 AddtoCartHelper.DeleteProductByUserName();
                                 int val = AddtoCartHelper.GetAddtoCartCount();
                                 if (Activity is HomeActivity) { (Activity as HomeActivity).cartnumber.Text = val.ToString(); }
                                 var msg = "Your Order No is " + result; //result is the OrderId
                                 // Empties the back stack before showing the payment screen, which
                                 // is committed without AddToBackStack.
                                 for (int i = FragmentManager.BackStackEntryCount; i > 0; i--)
                                 {
                                     FragmentManager.PopBackStack(0, FragmentManager.PopBackStackInclusive);
                                 }

                                 // Passes the order reference, the formatted total and the chosen
                                 // payment type as arguments.
                                 PaymentActivity f = new PaymentActivity();
                                 Bundle args = new Bundle();
                                 args.PutString("Id", pono);
                                 args.PutString("Amount", totalAmount);
                                 args.PutString("paymentType", paymentType);
                                 f.Arguments = args;
                                 FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                                 transaction.Replace(Resource.Id.contentFrame, f);
                                 transaction.Commit();

                             }
                             else
                             {
                                 // Shown when SaveOrder returned "0" or an empty id; the cart is
                                 // left as it was.
                                 if (Settings.LocaleLanguage == "en") { Toast.MakeText(Activity, "Order is not confirm", ToastLength.Short).Show(); }
                                 else { Toast.MakeText(Activity, "Pesanan tidak sah", ToastLength.Short).Show(); }
                             }

                         }

                     }

                     else
                     {
                         if (Settings.LocaleLanguage == "en")
                             Toast.MakeText(Activity, "Please Enter Shipping Address", ToastLength.Short).Show();
                         else { Toast.MakeText(Activity, "Sila masukkan alamat penghantaran", ToastLength.Short).Show(); }
                     }
                 }
                 else
                 {
                     if (Settings.LocaleLanguage == "en")
                         Toast.MakeText(Activity, "Please Enter Billing Address", ToastLength.Short).Show();
                     else { Toast.MakeText(Activity, "Sila masukkan alamat bil", ToastLength.Short).Show(); }
                 }
             };
            return view;
        }
        /// <summary>
        /// Shows the merchandise policy text in an alert dialog; the OK button disposes the
        /// builder.
        /// </summary>
        private void MerchandisePolicy_Click(object sender, EventArgs e)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.MerchandisePolicy, null);
            view.FindViewById<TextView>(Resource.Id.desc).SetText(Resource.String.description_merchandisepolicy_AU);
            AndroidX.AppCompat.App.AlertDialog.Builder alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.AppCompatDialogStyle);
            alertDialog.SetView(view);
            alertDialog.SetTitle("E Merchandise Policy");

            alertDialog.SetNeutralButton("OK", (c, ev) =>
            {
                alertDialog.Dispose();
            });

            alertDialog.Show();
        }
        /// <summary>
        /// Reloads addresses on a thread-pool thread after the address dialog closes.
        /// </summary>
        void AddressDialog_DialogClosed(object sender, EventArgs e)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o => LoadAddresses());
        }
        /// <summary>
        /// Runs on the UI thread from the spinner callback and awaits the HTTP call, so the thread
        /// is not blocked while it runs.
        /// </summary>
        private async Task getShippingValue()
        {
            // Clears the lists first so repeated shipping selections do not keep appending the
            // same ids.
            ProductIds = ""; ProductQty = "";
            foreach (var item in addtoCartItemsList)
            {

                if (String.IsNullOrEmpty(ProductIds)) { ProductIds = item.ProductId.ToString(); ProductQty = item.ProductQuantity.ToString(); }
                else { ProductIds += "," + item.ProductId.ToString(); ProductQty += "," + item.ProductQuantity.ToString(); }

            }
            // Reset before the request so any failure leaves zero, which the confirm handler then
            // refuses.
            shippingValue = 0;
            try
            {
                using (var httpclient = new HttpClient())
                {
                    httpclient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    httpclient.DefaultRequestHeaders.Add("User-Agent", "MyNorthwind Official");

                    // The query carries the comma-joined ids and quantities and the selected
                    // shipping address id.
                    string uri = ApiHelper.ApiUrl + "ShippingCost/get?productIds=" + ProductIds + "&productQty=" + ProductQty + "&shippingAddress=" + shippingaddressId;
                    var responseApi = await httpclient.GetAsync(uri);
                    // A non-success status leaves shipping at zero without showing a toast.
                    if (responseApi.IsSuccessStatusCode)
                    {
                        // The body is a JSON number or string; quotes are stripped before parsing.
                        // Text that is not numeric throws here and is caught below.
                        shippingValue = Convert.ToDecimal((await responseApi.Content.ReadAsStringAsync()).Replace("\"", ""), CultureInfo.InvariantCulture);

                    }
                }
            }
            catch (Exception)
            {
                if (Settings.LocaleLanguage == "en")
                {
                    Toast.MakeText(Activity, "Please contact Northwind Shop, unable to estimate your shipping cost!", ToastLength.Short).Show();
                }
                else { Toast.MakeText(Activity, "Sila hubungi Northwind Shop, tidak dapat menganggarkan kos penghantaran!", ToastLength.Short).Show(); }
            }


            // Runs after success or failure alike, so the labels always match the current shipping
            // value.
            shippingview.Text = currency + " " + string.Format("{0:N2}", shippingValue);
            grandtotal = subtotal + taxvalue + shippingValue + discountValue;
            grandtotalview.Text = currency + " " + string.Format("{0:N2}", grandtotal);
        }
        /// <summary>
        /// Called from the thread pool; the server list is fetched here and everything that touches
        /// views runs inside RunOnUiThread.
        /// </summary>
        private async Task LoadAddresses()
        {
            addressCustomerList = ApiHelper.GetAddressCustomerList();
            Activity.RunOnUiThread(() =>
            {

                var addr = addressCustomerList.ToList();
                // Sorting by id fixes the order used both for the spinner labels and for ElementAt
                // in the selection handlers.
                addressCustomerList = addr.OrderBy(x => x.id).ToList();
                var values = addressCustomerList.Select(s => s.name).ToList();

                // One adapter serves both spinners, so the same position means the same address in
                // either one.
                var addressAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerDropDownItem, values);

                billingASpinner.Adapter = addressAdapter;
                // Selection handlers are attached here, after the adapter is set, each time
                // addresses are loaded.
                billingASpinner.ItemSelected += billingASpinner_ItemSelected;
                billingASpinner.Invalidate();
                billingASpinner.RefreshDrawableState();

                shippingASpinner.Adapter = addressAdapter;
                shippingASpinner.ItemSelected += shippingASpinner_ItemSelected;
                shippingASpinner.Invalidate();
                shippingASpinner.RefreshDrawableState();
            });
        }
        /// <summary>
        /// Stores the id of the address at the selected position as the billing address.
        /// </summary>
        private void billingASpinner_ItemSelected(Object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var position = e.Position;
            // The list has no prompt entry, so position 0 is the first address in sorted order.
            if (position >= 0)
            {
                var details = addressCustomerList.ElementAt(position);
                billingaddressId = details.id.ToString();
            }
            else { billingaddressId = string.Empty; }
        }

        /// <summary>
        /// async void because it is an event handler; it awaits the shipping cost request after
        /// storing the address id.
        /// </summary>
        private async void shippingASpinner_ItemSelected(Object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var position = e.Position;
            if (position >= 0)
            {
                var details = addressCustomerList.ElementAt(position);
                shippingaddressId = details.id.ToString();
                await getShippingValue();
            }
            else
            {
                // Without a valid position the shipping address and cost are both cleared.
                shippingaddressId = string.Empty; shippingValue = 0;
            }
        }
        /// <summary>
        /// Reloads the address list on a thread-pool thread.
        /// </summary>
        public void OnFinishEditDialog(string item)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(o => LoadAddresses());
        }
        /// <summary>
        /// Copies the stored cart list into a fresh JavaList; an empty cart leaves it empty, and
        /// OnCreateView relies on it being non-null.
        /// </summary>
        public void GetProductList()
        {
            addtoCartItemsList = new JavaList<AddtoCartItem>();
            List<AddtoCartItem> AddtoCartListObj = new List<AddtoCartItem>();
            AddtoCartListObj = AddtoCartHelper.GetAddtoCartList();


            if (AddtoCartListObj.Count > 0)
            {

                foreach (var item in AddtoCartListObj)
                {
                    addtoCartItemsList.Add(item);

                }

            }

        }
    }
}
