// Stands in for AppIntro: the intro activity with its slides (`page view_pager N`), and the Skip, Next and Done buttons.
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStub;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

namespace AppIntro
{
    public class AppIntro : AndroidX.AppCompat.App.AppCompatActivity
    {
        readonly List<Fragment> slides = new List<Fragment>();
        Slides adapter;
        ViewPager pager;
        LinearLayout bar;
        View separator;
        Button skip, next, done;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout holds only the pager, a separator and a bar with Skip, Next and Done;
            // AppIntro also shows a page indicator in its bottom bar, which this stub leaves out.
            var root = new LinearLayout(this) { Orientation = Orientation.Vertical };
            pager = new ViewPager(this) { Id = AppResources.Id("id", "view_pager") };
            separator = new View(this);
            bar = new LinearLayout(this);
            skip = AddButton("skip", "SKIP", OnSkipPressed);
            next = AddButton("next", "NEXT", () => pager.CurrentItem++);
            done = AddButton("done", "DONE", OnDonePressed);
            root.AddView(pager);
            root.AddView(separator);
            root.AddView(bar);
            SetContentView(root);
            pager.Adapter = adapter = new Slides(this);
        }

        Button AddButton(string id, string text, System.Action pressed)
        {
            var button = new Button(this) { Id = AppResources.Id("id", id), Text = text };
            button.Click += (s, e) => pressed();
            bar.AddView(button);
            return button;
        }

        public void AddSlide(Fragment fragment)
        {
            slides.Add(fragment);
            adapter.NotifyDataSetChanged();
            Shown(pager.CurrentItem);
        }

        // The device has no status bar to hide.
        public void ShowStatusBar(bool show) { }
        public void SetBarColor(int color) => bar.SetBackgroundColor(new Color(color));
        public void SetSeparatorColor(int color) => separator.SetBackgroundColor(new Color(color));

        public virtual void OnDonePressed() { }
        public virtual void OnSkipPressed() { }
        public virtual void OnSlideChanged() { }

        void Shown(int position)
        {
            bool last = position >= slides.Count - 1;
            next.Visibility = last ? ViewStates.Gone : ViewStates.Visible;
            done.Visibility = last ? ViewStates.Visible : ViewStates.Gone;
        }

        class Slides : FragmentPagerAdapter
        {
            readonly AppIntro intro;
            int primary = -1;

            public Slides(AppIntro intro) : base(intro.SupportFragmentManager) { this.intro = intro; }
            public override int Count => intro.slides.Count;
            public override Fragment GetItem(int position) => intro.slides[position];

            public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                base.SetPrimaryItem(container, position, @object);
                if (position == primary) return;
                primary = position;
                intro.Shown(position);
                intro.OnSlideChanged();
            }
        }
    }

    public class AppIntroFragment : Fragment
    {
        public static AppIntroFragment NewInstance(string title, string description, int imageDrawable, int bgColor, int titleColor, int descColor)
        {
            var args = new Bundle();
            args.PutString("title", title);
            args.PutString("desc", description);
            args.PutInt("drawable", imageDrawable);
            args.PutInt("bg_color", bgColor);
            args.PutInt("title_color", titleColor);
            args.PutInt("desc_color", descColor);
            return new AppIntroFragment { Arguments = args };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var slide = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            slide.SetBackgroundColor(new Color(Arguments.GetInt("bg_color")));
            var title = new TextView(Context) { Text = Arguments.GetString("title") };
            title.SetTextColor(new Color(Arguments.GetInt("title_color")));
            var image = new ImageView(Context);
            image.SetImageResource(Arguments.GetInt("drawable"));
            var description = new TextView(Context) { Text = Arguments.GetString("desc") };
            description.SetTextColor(new Color(Arguments.GetInt("desc_color")));
            slide.AddView(title);
            slide.AddView(image);
            slide.AddView(description);
            return slide;
        }
    }
}
