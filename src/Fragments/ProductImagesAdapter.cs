/*
 * Shows a list of bitmaps as ViewPager pages, one ImageView per bitmap. Each page's view is also
 * the key object the pager keeps, so identity checks and removal work on that view directly.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace WELVONOR.Adapters
{
    /// <summary>
    /// One pager page per product image.
    /// </summary>
    public class ProductImagesAdapter : PagerAdapter
    {
        Context context;
        List<Bitmap> images;

        public ProductImagesAdapter(Context context, List<Bitmap> images)
        {
            this.context = context;
            this.images = images;
        }

        public override int Count => images.Count;

        /// <summary>
        /// InstantiateItem returns the ImageView itself, so checking for the same reference is
        /// enough to match a page to its view.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var imageView = new ImageView(context);
            imageView.SetImageBitmap(images[position]);
            // The view must be added to the container before it is returned, or the page stays
            // blank.
            container.AddView(imageView);
            return imageView;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Removes the view that InstantiateItem added for this page.
            container.RemoveView((View)@object);
        }
    }
}
