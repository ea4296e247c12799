// Stands in for the support views: ViewPager/PagerAdapter, DrawerLayout, AppCompat Toolbar, GravityCompat, Material TabLayout, NavigationView, BottomNavigationView.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Views;
using AndroidStub;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            throw new Java.Lang.RuntimeException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            throw new Java.Lang.RuntimeException("Required method destroyItem was not overridden");
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    // Keeps the current page and its neighbours (OffscreenPageLimit 1) instantiated, as Android does;
    // pages are laid out after the current UI message, once the pager is in its screen.
    public class ViewPager : ViewGroup
    {
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        PagerAdapter adapter;
        int current;
        bool posted;

        public ViewPager(Context context) : base(context) { }

        internal event Action<int> PageChanged;
        internal event Action AdapterChanged;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Populate;
                    foreach (var p in pages) adapter.DestroyItem(this, p.Key, p.Value);
                    adapter.FinishUpdate(this);
                }
                pages.Clear();
                current = 0;
                adapter = value;
                if (adapter != null) adapter.Changed += Populate;
                AdapterChanged?.Invoke();
                PostPopulate();
            }
        }

        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

        /// <summary>
        /// smoothScroll is ignored in this stub, so the page changes at once with no scroll
        /// animation as on Android.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) { current = Math.Max(0, item); return; }
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            if (item == current) return;
            current = item;
            PageChanged?.Invoke(item);
            PostPopulate();
        }

        void PostPopulate()
        {
            if (posted) return;
            posted = true;
            UiThread.Post(() => { posted = false; Populate(); });
        }

        void Populate()
        {
            if (adapter == null) return;
            int count = adapter.Count;
            if (current >= count) current = Math.Max(0, count - 1);
            foreach (var p in pages.Where(p => p.Key < current - 1 || p.Key > current + 1 || p.Key >= count).ToList())
            {
                adapter.DestroyItem(this, p.Key, p.Value);
                pages.Remove(p.Key);
            }
            for (int i = Math.Max(0, current - 1); i <= Math.Min(count - 1, current + 1); i++)
                if (!pages.ContainsKey(i)) pages[i] = adapter.InstantiateItem(this, i);
            if (pages.TryGetValue(current, out var primary)) adapter.SetPrimaryItem(this, current, primary);
            adapter.FinishUpdate(this);
        }

        internal override void Layout()
        {
            if (adapter != null && !pages.ContainsKey(current) && current < adapter.Count) Populate();
            base.Layout();
        }

        // Android finds a view in every page the pager holds, on screen or not.
        public override View FindViewById(int id) => id != 0 && Id == id ? this : base.Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        // Only the current page is on screen.
        internal override IEnumerable<View> Children =>
            adapter != null && pages.TryGetValue(current, out var page) ? base.Children.Where(v => adapter.IsViewFromObject(v, page)) : Enumerable.Empty<View>();

        internal override string Describe() => adapter == null ? "" : $" page={current}/{adapter.Count}";
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public DrawerLayout(Context context) : base(context) { }

        public interface IDrawerListener : Android.Runtime.IJavaObject { }

        bool open;

        /// <summary>
        /// The listener is dropped in this stub, so it never hears the drawer slide, open or close,
        /// unlike Android.
        /// </summary>
        public void SetDrawerListener(IDrawerListener l) { }

        /// <summary>
        /// One open flag serves every gravity in this stub; Android tracks each drawer by its own
        /// gravity.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => open;

        /// <summary>
        /// Opening never checks for a drawer child and has no animation, whereas Android throws
        /// when no drawer has that gravity.
        /// </summary>
        public void OpenDrawer(int gravity)
        {
            if (open) return;
            open = true;
        }

        public void CloseDrawer(int gravity) => CloseDrawers();

        public void CloseDrawers()
        {
            if (!open) return;
            open = false;
        }

        internal override string Describe() => open ? " drawer-open" : " drawer-closed";
    }
}

namespace AndroidX.Core.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        /// <summary>
        /// The icon is ignored in this stub, while Android shows it as the toolbar's navigation
        /// button.
        /// </summary>
        public void SetNavigationIcon(int resId) { }
    }
}

namespace Google.Android.Material.Tabs
{
    using AndroidX.ViewPager.Widget;

    // Tabs follow the pager's page titles; picking a tab moves the pager, and paging moves the selected tab.
    public class TabLayout : ViewGroup
    {
        ViewPager pager;
        int selected;

        public TabLayout(Context context) : base(context) { }

        int TabCount => pager?.Adapter?.Count ?? 0;

        public void SetupWithViewPager(ViewPager viewPager) => SetupWithViewPager(viewPager, true);

        /// <summary>
        /// autoRefresh is ignored; tabs are read from the adapter each time they are listed, so
        /// they follow its changes either way.
        /// </summary>
        public void SetupWithViewPager(ViewPager viewPager, bool autoRefresh)
        {
            if (pager != null) { pager.PageChanged -= PageChanged; pager.AdapterChanged -= AdapterChanged; }
            pager = viewPager;
            if (pager == null) return;
            pager.PageChanged += PageChanged;
            pager.AdapterChanged += AdapterChanged;
            selected = pager.CurrentItem;
        }

        void PageChanged(int position) => selected = position;
        void AdapterChanged() => selected = 0;

        internal bool SelectTab(int position)
        {
            if (position < 0 || position >= TabCount) return false;
            selected = position;
            pager.CurrentItem = position;
            return true;
        }

        internal override IEnumerable<string> DumpLines() => Enumerable.Range(0, TabCount).Select(i =>
            $"[{i}] tab {ViewCommands.Quote(pager.Adapter.GetPageTitleFormatted(i)?.ToString() ?? "")}{(i == selected ? " selected" : "")}");
    }
}

namespace Google.Android.Material.Navigation
{
    // Items come from app:menu and the header from app:headerLayout; the device raises NavigationItemSelected.
    public class NavigationView : global::Android.Widget.FrameLayout
    {
        readonly List<View> headers = new List<View>();

        public NavigationView(Context context) : base(context) { }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(IMenuItem menuItem) { MenuItem = menuItem; }
            public IMenuItem MenuItem { get; }
        }

        internal ViewMenu Menu { get; } = new ViewMenu();
        public View GetHeaderView(int index) => index >= 0 && index < headers.Count ? headers[index] : null;

        public void SetCheckedItem(int id)
        {
            if (Menu.FindItem(id) == null) return;
            foreach (var item in Menu.Items) item.SetChecked(item.ItemId == id);
        }

        internal override void Inflated(XElement e)
        {
            if (LayoutInflater.Attr(e, "headerLayout") is string header)
            {
                var view = LayoutInflater.From(Context).Inflate(LayoutInflater.ResId(header), this, false);
                headers.Add(view);
                AddView(view);
            }
            if (LayoutInflater.Attr(e, "menu") is string menu)
                new MenuInflater(Context).Inflate(LayoutInflater.ResId(menu), Menu);
        }

        internal override IEnumerable<string> DumpLines() =>
            Menu.Items.Select(i => $"{AppResources.Name(i.ItemId) ?? "-"} MenuItem {ViewCommands.Quote(i.TitleFormatted.ToString())}{(i.IsChecked ? " checked" : "")}");

        internal bool Select(IMenuItem item)
        {
            if (NavigationItemSelected == null) return false;
            var e = new NavigationItemSelectedEventArgs(item);
            NavigationItemSelected(this, e);
            SetCheckedItem(item.ItemId);
            return true;
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : global::Android.Widget.FrameLayout
    {
        public BottomNavigationView(Context context) : base(context) { }
    }
}
