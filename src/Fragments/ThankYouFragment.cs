/*
 * Shows an order confirmation built from the order id, amount and status passed in the fragment's
 * arguments, and offers two ways out. Each button clears the back stack and then replaces the home
 * container, either with the order's detail screen or with the category list, so Back does not
 * return to this confirmation.
 */
using System;
using Android.Content;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using WELVONOR.Fragments;
using AndroidX.AppCompat.Widget;
using WELVONOR.Helpers;
using System.Net.Http.Headers;
using System.Net.Http;
using Android.Runtime;

namespace WELVONOR.Fragments
{
    public class ThankYouFragment : Fragment
    {
        ImageView imgBack, imgNotification;
       
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            
            // Inflated with no parent, so the layout's root does not take layout parameters from a
            // container.
            var view = inflater.Inflate(Resource.Layout.ItsAConfirmOrder, null);

            var orderId = this.Arguments.GetString("MyOrderId");
            var AmountTotal = this.Arguments.GetString("MyOrderAmount");
            var status = this.Arguments.GetString("MyOrderStatus");

            // The amount string is converted to a decimal and shown with two decimals. For
            // example, "1234.5" becomes "1,234.50" under a culture that uses commas for thousands,
            // and a non-numeric amount throws here.
            view.FindViewById<TextView>(Resource.Id.txtmessage).Text = "Your order no " + orderId + " with amount of RM " + string.Format("{0:N2}", Convert.ToDecimal(AmountTotal)) + " was " + status;

            var trackOrderButton = view.FindViewById<Button>(Resource.Id.btntrackorder);
            var shoppingButton = view.FindViewById<Button>(Resource.Id.btnshopping);

            trackOrderButton.Click += (sender, e) => {
                var fragment = new MyOrderDetailFragment();
                Bundle args = new Bundle();
                // The detail screen reads the id as an int, so orderId must be a numeric string or
                // Convert.ToInt32 throws.
                args.PutInt("MyOrderId", System.Convert.ToInt32(orderId));
                fragment.Arguments = args;
                // One pop is requested for each entry counted at click time, and each pop removes
                // everything from the entry with id 0 upward, inclusive.
                for (int i = FragmentManager.BackStackEntryCount; i > 0; i--)
                {
                    FragmentManager.PopBackStack(0, FragmentManager.PopBackStackInclusive);
                }
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.homelayout, fragment);
                transaction.Commit();
                
            };

            shoppingButton.Click += (sender, e) => {
                var fragment = new CategoryFragment();
               
                for (int i = FragmentManager.BackStackEntryCount; i > 0; i--)
                {
                    FragmentManager.PopBackStack(0, FragmentManager.PopBackStackInclusive);
                }
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.homelayout, fragment);
                transaction.Commit();
            };

            return view;

        }

    }
}
