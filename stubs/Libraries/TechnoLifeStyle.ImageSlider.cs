// Stands in for TechnoLifeStyle.ImageSlider: a slider that keeps its slides and shows one at a time (`page ID N`).
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace TechnoLifeStyle.ImageSlider
{
    public class FlipperView : ImageView
    {
        public FlipperView(Context context) : base(context) { }

        public FlipperView SetImageUrl(string url)
        {
            SetImageURI(Android.Net.Uri.Parse(url));
            return this;
        }

        public FlipperView SetImageScaleType(ScaleType scaleType)
        {
            SetScaleType(scaleType);
            return this;
        }
    }

    public class FlipperLayout : ViewPager
    {
        readonly Slides slides = new Slides();

        public FlipperLayout(Context context) : base(context) { Adapter = slides; }

        /// <summary>
        /// The slides never turn by themselves: ScrollTimeInSec is stored but unused, whereas the
        /// library's FlipperLayout flips on that timer.
        /// </summary>
        public int ScrollTimeInSec { get; set; }

        public void AddFlipperView(FlipperView view)
        {
            slides.Views.Add(view);
            slides.NotifyDataSetChanged();
        }

        class Slides : PagerAdapter
        {
            internal readonly List<FlipperView> Views = new List<FlipperView>();
            public override int Count => Views.Count;
            public override bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                container.AddView(Views[position]);
                return Views[position];
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
                container.RemoveView((View)@object);
        }
    }
}
