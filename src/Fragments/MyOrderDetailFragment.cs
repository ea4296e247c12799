/*
 * Shows one shop order whose integer id comes from Arguments under "MyOrderId". The header, total,
 * date and payment text come from two ApiHelper calls. A third call supplies the product lines,
 * which are copied into a JavaList for a RecyclerView adapter. Every call returns before the view
 * is returned.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// One shop order ("MyOrderId"): its status, total, date, payment and its product lines.
    /// </summary>
    public class MyOrderDetailFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.MyOrderDetailFragment, container, false);
            // Read with GetInt, so the caller must have stored the id as an int. If it is missing,
            // the result is 0.
            var orderId = Arguments.GetInt("MyOrderId");

            var order = ApiHelper.GetOrderDetail(orderId);
            var payment = ApiHelper.GetOrderPaymentDetail(orderId);
            view.FindViewById<TextView>(Resource.Id.txtOrderDetailId).Text = orderId.ToString();
            view.FindViewById<TextView>(Resource.Id.txtOrderDetailStatus).Text = order.OrderStatus;
            view.FindViewById<TextView>(Resource.Id.txtOrderDetailTotal).Text = "RM " + order.OrderTotal;
            // The date is shown day first, on a 12-hour clock with an AM/PM marker.
            view.FindViewById<TextView>(Resource.Id.txtOrderDetailDate).Text = order.OrderDate.ToString("dd-MM-yyyy hh:mm tt");
            // Payment type and shipping address share one text view, on two lines.
            view.FindViewById<TextView>(Resource.Id.txtOrderDetailPayment).Text = payment.PaymentType + "\n" + payment.ShippingAddress;

            // The adapter takes a JavaList, so the returned lines are copied into one item by
            // item.
            var lines = new JavaList<ProductDetail>();
            foreach (var line in ApiHelper.GetAllProductByOrderId(orderId))
            {
                lines.Add(line);
            }
            var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.listOrderDetail);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.SetAdapter(new MyOrderDetailAdapter(Activity, lines, recyclerView));
            return view;
        }
    }
}
