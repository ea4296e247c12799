/*
 * Shows the cart that AddtoCartHelper keeps, one row per product, giving quantity and line total.
 * Tapping a row offers Add one, Remove or Cancel. The first two write through AddtoCartHelper and
 * then reload the whole list. Checkout puts the checkout screen on the back stack.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The cart: one line per product. A tap adds one more of it or removes it; Checkout opens
    /// the checkout.
    /// </summary>
    public class ProductCartListFragment : Fragment
    {
        /// <summary>
        /// Rebuilt by every LoadCart, so row positions always match cart indices.
        /// </summary>
        List<AddtoCartItem> cart;
        ListView listCart;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ProductCartListFragment, container, false);
            listCart = view.FindViewById<ListView>(Resource.Id.listCart);
            // LoadCart runs after listCart is found, because it assigns that view's adapter.
            listCart.ItemClick += ListCart_ItemClick;
            LoadCart();

            view.FindViewById<Button>(Resource.Id.btnCheckout).Click += delegate
            {
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.frame_layout, ProductCheckoutFragment.NewInstance());
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            return view;
        }

        private void LoadCart()
        {
            cart = AddtoCartHelper.GetAddtoCartList();
            // Example row: a product at quantity 2 with a total of 1234.5 shows "name x 2" on the
            // first line and "RM 1,234.50" on the second. N2 follows the current culture.
            var rows = cart.Select(x => x.ProductName + " x " + x.ProductQuantity + "\n" + x.ProductCurrency + " " + string.Format("{0:N2}", x.ProductTotalPrice)).ToList();
            listCart.Adapter = new ArrayAdapter<string>(Activity, Android.Resource.Layout.SimpleListItem1, rows);
        }

        private void ListCart_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = cart[e.Position];
            var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
            alertDialog.SetTitle(item.ProductName);
            alertDialog.SetPositiveButton("Add one", (s, ev) =>
            {
                // The total is recomputed from the unit price: price 45 at quantity 2 becomes
                // quantity 3 with a total of 135.
                item.ProductQuantity += 1;
                item.ProductTotalPrice = item.ProductPrice * item.ProductQuantity;
                AddtoCartHelper.Update(item, Activity);
                // Reloading after the helper writes keeps the list and the cart field in step.
                LoadCart();
            });
            alertDialog.SetNegativeButton("Remove", (s, ev) =>
            {
                // Removes the whole line by ProductId, whatever its quantity.
                AddtoCartHelper.Delete(item.ProductId, Activity);
                LoadCart();
            });
            alertDialog.SetNeutralButton("Cancel", (s, ev) => { });
            alertDialog.Create().Show();
        }
    }
}
