/*
 * Binds cart items to checkout rows in a RecyclerView: name, quantity, formatted line total and,
 * when the item has picture data, an image loaded by URL. OnCreateViewHolder inflates the row and
 * wraps it in ProductCheckoutViewHolder, which looks up the four views once. OnBindViewHolder then
 * fills them for each position.
 */
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using WELVONOR.Helpers;

namespace WELVONOR.Adapters
{
    /// <summary>
    /// Read-only cart lines on the checkout: image, name, quantity and line total.
    /// </summary>
    public class ProductCheckoutAdapter : RecyclerView.Adapter
    {
        Activity activity;
        JavaList<AddtoCartItem> items;

        public ProductCheckoutAdapter(Activity activity, JavaList<AddtoCartItem> items)
        {
            this.activity = activity;
            this.items = items;
        }

        public override int ItemCount => items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast holds because OnCreateViewHolder only ever creates
            // ProductCheckoutViewHolder.
            var vh = holder as ProductCheckoutViewHolder;
            var item = items[position];
            vh.Name.Text = item.ProductName;
            vh.Quantity.Text = "x " + item.ProductQuantity;
            vh.Price.Text = item.ProductCurrency + " " + string.Format("{0:N2}", item.ProductTotalPrice);
            // No image is requested unless both PictureId and MimeType are present.
            if (item.PictureId != null && item.MimeType != null)
            {
                // The extension is chosen from the MIME type: "image/png" gives ".png",
                // "image/jpeg" gives ".jpeg", and anything else falls back to ".jpg".
                string extension = ".jpg";
                if (item.MimeType.Contains("png"))
                    extension = ".png";
                if (item.MimeType.Contains("jpeg"))
                    extension = ".jpeg";
                // PictureId is left-padded with zeros to seven characters: "123" becomes
                // "0000123_0.png". Longer ids are left as they are. Retry(3, 200) retries a failed
                // load up to three times, 200 ms apart.
                ImageService.Instance.LoadUrl("https://shop.example/eshopdev/images/" + item.PictureId.PadLeft(7, '0') + "_0" + extension)
                    .Retry(3, 200)
                    .Into(vh.Image);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ProductCheckoutViewHolder(activity.LayoutInflater.Inflate(Resource.Layout.ProductCheckoutAdapter, parent, false));
        }
    }

    /// <summary>
    /// Holds the four row views, found once when the row is created, so binding does no lookups.
    /// </summary>
    public class ProductCheckoutViewHolder : RecyclerView.ViewHolder
    {
        public ImageViewAsync Image { get; }
        public TextView Name { get; }
        public TextView Quantity { get; }
        public TextView Price { get; }

        public ProductCheckoutViewHolder(View itemView) : base(itemView)
        {
            Image = itemView.FindViewById<ImageViewAsync>(Resource.Id.checkoutProductImage);
            Name = itemView.FindViewById<TextView>(Resource.Id.checkoutProductName);
            Quantity = itemView.FindViewById<TextView>(Resource.Id.checkoutProductQuantity);
            Price = itemView.FindViewById<TextView>(Resource.Id.checkoutProductPrice);
        }
    }
}
