/*
 * Lists the signed-in user's shop orders in a RecyclerView. ApiHelper fetches them by the user
 * name that AddtoCartHelper holds, and they are copied into the JavaList the adapter expects.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// The shop orders of the signed-in user; View on a row opens the order's details.
    /// </summary>
    public class MyOrderFragment : Fragment
    {
        public static MyOrderFragment NewInstance() => new MyOrderFragment { Arguments = new Bundle() };

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MyOrderFragment, container, false);
            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.listMyOrder);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            var orders = new JavaList<MyOrder>();
            // The user name comes from AddtoCartHelper. The second argument is passed as an empty
            // string.
            foreach (var order in ApiHelper.GetMyOrderList(AddtoCartHelper.GetUserName(), ""))
            {
                orders.Add(order);
            }
            // The RecyclerView itself is handed to the adapter along with the orders.
            recyclerView.SetAdapter(new MyOrderAdapter(Activity, orders, recyclerView));
            return view;
        }
    }
}
