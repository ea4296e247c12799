/*
 * Binds a list of orders into RecyclerView rows that show the id, product count, price, status and
 * date, and opens an order's detail screen from its View button. The adapter keeps a reference to
 * the caller's JavaList and reads it by position both on bind and on click. The detail fragment
 * receives the order id under "MyOrderId" and replaces the activity's fragment_container, adding a
 * back-stack entry.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Content;
using Android.Views;

using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;

using WELVONOR.Helpers;
using WELVONOR.Droid;

namespace WELVONOR.Fragments
{
    class MyOrderAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        Android.Content.Context context;

        public JavaList<MyOrder> myOrderList;
        RecyclerView recyclerView;

        public event EventHandler<int> ItemClick;

        public MyOrderAdapter(Android.Content.Context context, JavaList<MyOrder> myOrderList, RecyclerView recyclerView)
        {
            this.context = context;
            this.myOrderList = myOrderList;
            this.recyclerView = recyclerView;
        }

        public override int ItemCount
        {
            get { return myOrderList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The as-cast relies on OnCreateViewHolder having built every holder as a
            // MyOrderViewHolder.
            MyOrderViewHolder vh = holder as MyOrderViewHolder;
            var item = myOrderList[position];
            vh.OrderId.Text = item.OrderId.ToString();
            vh.ProductCount.Text = item.TotalProduct.ToString();
            // N2 formats with two decimals and the current culture's grouping, so 1234.5 shows as
            // RM 1,234.50 where comma grouping applies.
            vh.CheckoutPrice.Text = "RM " + string.Format("{0:N2}", Convert.ToDecimal(item.CheckoutPrice));
            vh.OrderStatus.Text = item.OrderStatus.ToString();
            // hh is the 12-hour clock and tt the AM/PM designator, so hour 14 shows as 02 followed
            // by PM.
            vh.OrderDate.Text = item.OrderDate.ToString("dd-MM-yyyy hh:mm tt");
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Rows are inflated without being attached to the parent, because RecyclerView
            // attaches them itself.
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.custom_myorders, parent, false);

            MyOrderViewHolder vh = new MyOrderViewHolder(itemView);

            // The handler is attached once per row; the id is read from the row's current
            // position when the button is pressed.
            vh.OrderView.Click += (sender, e) => {
                var myOrderDetailFrag = new MyOrderDetailFragment();
                Bundle b = new Bundle();
                b.PutInt("MyOrderId", myOrderList[vh.AdapterPosition].OrderId);
                myOrderDetailFrag.Arguments = b;
                // context must be a FragmentActivity; the cast is what gives access to its
                // SupportFragmentManager.
                var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, myOrderDetailFrag);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            return vh;
        }


        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }
        
    }

    /// <summary>
    /// Holds the row's views, looked up once when the row is created, so binding only has to set
    /// their contents.
    /// </summary>
    public class MyOrderViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public TextView OrderId { get; set; }
        public TextView ProductCount { get; set; }
        public TextView CheckoutPrice { get; set; }
        public TextView OrderStatus { get; set; }
        public TextView OrderDate { get; set; }

        public Button OrderFeedback { get; set; }

        public Button OrderView { get; set; }

        public EventHandler ClickHandler
        {
            get; set;
        }

        public MyOrderViewHolder(View itemview) : base(itemview)
        {
            OrderId = itemview.FindViewById<TextView>(Resource.Id.MyOrderId);
            ProductCount = itemview.FindViewById<TextView>(Resource.Id.MyOrderTotalProduct);
            CheckoutPrice = itemview.FindViewById<TextView>(Resource.Id.MyOrderCheckoutPrice);
            OrderStatus = itemview.FindViewById<TextView>(Resource.Id.MyOrderStatus);
            OrderDate = itemview.FindViewById<TextView>(Resource.Id.MyOrderDate);
            OrderFeedback = itemview.FindViewById<Button>(Resource.Id.MyOrderFeedback);
            OrderView = itemview.FindViewById<Button>(Resource.Id.MyOrderView);
        }
    }
}
