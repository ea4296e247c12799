/*
 * Two RecyclerView adapters, each with a matching view holder, list the products of one order.
 * Each row shows quantity, total price, name and a remote image, plus Feedback and Complaint
 * buttons when the product's Status is true. Both adapters build the image address the same way. A
 * button press opens ProductFeedbackFragment or TicketFragment with the order and product ids
 * under MyOrderId and MyProductId, replacing fragment_container and adding a back-stack entry.
 * MyOrderDetailAdapterNew uses a different row layout, adds a color line and an RM prefix on the
 * amount, and hides the buttons with Gone rather than Invisible.
 */
using System;

using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using Android.Content;
using WELVONOR.Helpers;
using Android.Runtime;
using AndroidX.Fragment.App;
using FFImageLoading.Views;
using WELVONOR.Droid;

namespace WELVONOR.Fragments
{
    /// <summary>
    /// Binds rows of custom_myorderdetail from the caller's list, read by position both on bind and
    /// at click time.
    /// </summary>
    class MyOrderDetailAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        Android.Content.Context context;

        /// <summary>
        /// The caller's list is held by reference, not copied, so changes to it are not shown until
        /// the adapter is notified.
        /// </summary>
        JavaList<ProductDetail> myOrderProductList;
        LayoutInflater inflater;
        AndroidX.RecyclerView.Widget.RecyclerView recyclerView;

        public MyOrderDetailAdapter(Android.Content.Context context, JavaList<ProductDetail> myOrderProductList, RecyclerView recyclerView)
        {
            this.context = context;
            this.myOrderProductList = myOrderProductList;
            this.inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            this.recyclerView = recyclerView;
        }

        public override int ItemCount
        {
            get { return myOrderProductList.Count; }
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            MyOrderDetailViewHolder vh = holder as MyOrderDetailViewHolder;

            var amt = myOrderProductList[position].TotalPrice;
            var qty = myOrderProductList[position].ProductQuantity;
            // The amount has no currency prefix here; N2 gives two decimals with culture grouping,
            // so 99.9 becomes 99.90.
            vh.TotalAmountValue.Text = string.Format("{0:N2}", Convert.ToDecimal(amt));
            vh.ProductQuantityValue.Text = qty.ToString();
            vh.ProductName.Text = myOrderProductList[position].ProductName;
            // The image is requested only when ImageId is set; the file name is derived from that
            // id and the MIME type.
            if (myOrderProductList[position].ImageId != null)
            {
                var mimetype = myOrderProductList[position].MimeType;
                // The extension defaults to .jpg. A MIME type containing png gives .png and one
                // containing jpeg gives .jpeg. The jpeg test runs second, so it wins if both
                // appear, and image/jpeg yields .jpeg rather than .jpg.
                string extensionImg = ".jpg";
                if (mimetype.Contains("png"))
                {
                    extensionImg = ".png";
                }
                if (mimetype.Contains("jpeg"))
                {
                    extensionImg = ".jpeg";
                }
                // The id is padded with zeros to seven characters and suffixed with _0, so ImageId
                // 4521 with image/png gives 0004521_0.png. Ids longer than seven digits are used
                // as they are.
                var imgid = myOrderProductList[position].ImageId.ToString().PadLeft(7, '0');
                var url = "https://shop.example/eshopdev/images/" + imgid + "_0" + extensionImg;

                var image = vh.MyOrderDetailProductImage;

                // The request is downsampled to 150 by 150 and retried up to three times, 200 ms
                // apart. If it still fails, the bundled no_image.png file is shown.
                FFImageLoading.ImageService.Instance.LoadUrl(url).Retry(3, 200).DownSample(150, 150).ErrorPlaceholder("no_image.png", FFImageLoading.Work.ImageSource.Filepath).Into(image);
            }
            // Both buttons are hidden before the Status check because rows are reused. Without
            // this reset, a row for a product with Status false could keep buttons made visible
            // for an earlier item. Invisible keeps their space in the layout.
            vh.Feedback.Visibility = ViewStates.Invisible;
            vh.Complaint.Visibility = ViewStates.Invisible;

            if (myOrderProductList[position].Status)
            {
                vh.Feedback.Visibility = ViewStates.Visible;

                //Complaint if status = true

                vh.Complaint.Visibility = ViewStates.Visible;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.custom_myorderdetail, parent, false);

            MyOrderDetailViewHolder vh = new MyOrderDetailViewHolder(itemView);
            // Handlers are attached once per row; the ids are read from the list by the row's
            // current position when pressed.
            vh.Feedback.Click += (sender, e) =>
            {
                var productFeedbackFrag = new ProductFeedbackFragment();
                Bundle b = new Bundle();
                b.PutInt("MyOrderId", myOrderProductList[vh.AdapterPosition].OrderId);
                b.PutInt("MyProductId", myOrderProductList[vh.AdapterPosition].ProductId);
                productFeedbackFrag.Arguments = b;
                // The cast means the adapter works only when it is constructed with a
                // FragmentActivity as its context.
                var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, productFeedbackFrag);
                // AddToBackStack lets Back return to the order detail list.
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            vh.Complaint.Click += (sender, e) =>
            {
                // The complaint path mirrors the feedback path and differs only in the target
                // fragment.
                var ticketDetailFrag = new TicketFragment();
                Bundle b = new Bundle();
                b.PutInt("MyOrderId", myOrderProductList[vh.AdapterPosition].OrderId);
                b.PutInt("MyProductId", myOrderProductList[vh.AdapterPosition].ProductId);
                ticketDetailFrag.Arguments = b;
                var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, ticketDetailFrag);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            return vh;
        }
    }

    /// <summary>
    /// Caches the six views of a custom_myorderdetail row so binding does not search the view tree
    /// again.
    /// </summary>
    public class MyOrderDetailViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public TextView TotalAmountValue { get; set; }
        public TextView ProductQuantityValue { get; set; }
        public ImageViewAsync MyOrderDetailProductImage { get; set; }
        public TextView ProductName { get; set; }

        public Button Feedback { get; set; }
        public Button Complaint { get; set; }

        public EventHandler ClickHandler
        {
            get; set;
        }

        public MyOrderDetailViewHolder(View itemview) : base(itemview)
        {
            TotalAmountValue = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailTotalAmountValue);
            ProductQuantityValue = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailProductQuantityValue);
            ProductName = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailProductName);
            MyOrderDetailProductImage = itemview.FindViewById<ImageViewAsync>(Resource.Id.MyOrderDetailProductImage);
            Feedback = itemview.FindViewById<Button>(Resource.Id.lblFeedbackOrderDetail);
            Complaint = itemview.FindViewById<Button>(Resource.Id.lblComplaintOrderDetail);
        }
    }

    /// <summary>
    /// Behaves like MyOrderDetailAdapter but binds custom_myorderdetail_new rows, which have an
    /// extra color field.
    /// </summary>
    public class MyOrderDetailAdapterNew : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        Android.Content.Context context;

        JavaList<ProductDetail> myOrderProductList;
        LayoutInflater inflater;
        AndroidX.RecyclerView.Widget.RecyclerView recyclerView;

        public MyOrderDetailAdapterNew(Android.Content.Context context, JavaList<ProductDetail> myOrderProductList, RecyclerView recyclerView)
        {
            this.context = context;
            this.myOrderProductList = myOrderProductList;
            this.inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            this.recyclerView = recyclerView;
        }

        public override int ItemCount
        {
            get { return myOrderProductList.Count; }
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            MyOrderDetailNewViewHolder vh = holder as MyOrderDetailNewViewHolder;

            var qty = myOrderProductList[position].ProductQuantity;
            var amt = myOrderProductList[position].TotalPrice;
            vh.ProductQuantityValue.Text = qty.ToString();
            // Here the amount carries an RM prefix, so 99.9 becomes RM 99.90.
            vh.TotalAmountValue.Text = "RM " + string.Format("{0:N2}", Convert.ToDecimal(amt));
            vh.ProductName.Text = myOrderProductList[position].ProductName;
            // Color is shown exactly as stored, with no formatting.
            vh.productColor.Text = myOrderProductList[position].Color;
            if (myOrderProductList[position].ImageId != null)
            {
                var mimetype = myOrderProductList[position].MimeType;
                string extensionImg = ".jpg";
                if (mimetype.Contains("png"))
                {
                    extensionImg = ".png";
                }
                if (mimetype.Contains("jpeg"))
                {
                    extensionImg = ".jpeg";
                }
                // Same naming as the other adapter: the id zero-padded to seven characters, then
                // _0 and the chosen extension.
                var imgid = myOrderProductList[position].ImageId.ToString().PadLeft(7, '0');
                var url = "https://shop.example/eshopdev/images/" + imgid + "_0" + extensionImg;

                var image = vh.MyOrderDetailProductImage;

                FFImageLoading.ImageService.Instance.LoadUrl(url).Retry(3, 200).DownSample(150, 150).ErrorPlaceholder("no_image.png", FFImageLoading.Work.ImageSource.Filepath).Into(image);
            }
            // Gone, unlike Invisible in the other adapter, frees the buttons' space when they are
            // hidden. The reset before the check again keeps reused rows from showing stale
            // buttons.
            vh.Feedback.Visibility = ViewStates.Gone;
            vh.Complaint.Visibility = ViewStates.Gone;

            // In both adapters the two buttons are shown together, never one alone.
            if (myOrderProductList[position].Status == true)
            {
                vh.Feedback.Visibility = ViewStates.Visible;

                //Complaint if status = true

                vh.Complaint.Visibility = ViewStates.Visible;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.custom_myorderdetail_new, parent, false);

            // As in the other adapter, handlers are bound once per row and read the row's position
            // at click time, so the ids follow whichever item the row currently shows.
            MyOrderDetailNewViewHolder vh = new MyOrderDetailNewViewHolder(itemView);
            vh.Feedback.Click += (sender, e) =>
            {
                var productFeedbackFrag = new ProductFeedbackFragment();
                Bundle b = new Bundle();
                b.PutInt("MyOrderId", myOrderProductList[vh.AdapterPosition].OrderId);
                b.PutInt("MyProductId", myOrderProductList[vh.AdapterPosition].ProductId);
                productFeedbackFrag.Arguments = b;
                var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, productFeedbackFrag);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            vh.Complaint.Click += (sender, e) =>
            {
                var ticketDetailFrag = new TicketFragment();
                Bundle b = new Bundle();
                b.PutInt("MyOrderId", myOrderProductList[vh.AdapterPosition].OrderId);
                b.PutInt("MyProductId", myOrderProductList[vh.AdapterPosition].ProductId);
                ticketDetailFrag.Arguments = b;
                var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction();
                transaction.Replace(Resource.Id.fragment_container, ticketDetailFrag);
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            return vh;
        }
    }

    /// <summary>
    /// View holder for custom_myorderdetail_new; it adds productColor to the fields of
    /// MyOrderDetailViewHolder.
    /// </summary>
    public class MyOrderDetailNewViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public TextView TotalAmountValue { get; set; }
        public TextView ProductQuantityValue { get; set; }
        public TextView productColor { get; set; }
        public ImageViewAsync MyOrderDetailProductImage { get; set; }
        public TextView ProductName { get; set; }

        public Button Feedback { get; set; }
        public Button Complaint { get; set; }

        public EventHandler ClickHandler
        {
            get; set;
        }

        public MyOrderDetailNewViewHolder(View itemview) : base(itemview)
        {
            TotalAmountValue = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailTotalAmountValue);
            ProductQuantityValue = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailProductQuantityValue);
            productColor = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailProductColor);
            ProductName = itemview.FindViewById<TextView>(Resource.Id.MyOrderDetailProductName);
            MyOrderDetailProductImage = itemview.FindViewById<ImageViewAsync>(Resource.Id.MyOrderDetailProductImage);
            Feedback = itemview.FindViewById<Button>(Resource.Id.lblFeedbackOrderDetail);
            Complaint = itemview.FindViewById<Button>(Resource.Id.lblComplaintOrderDetail);
        }
    }
}
