// Stands in for Android.Views (View, ViewGroup, menus, window manager, gravity) as Xamarin.Android binds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent : Android.Runtime.IJavaObject { }

    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        /// <summary>
        /// A view with no id has 0 here, while Android uses NO_ID (-1), so lookups by 0 never
        /// match.
        /// </summary>
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        internal bool Focusable { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        internal bool TakesClicks => Clickable || Click != null;

        public virtual View FindViewById(int id) => id != 0 && Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();
        internal IEnumerable<View> ViewTree() => new[] { this }.Concat(Children.SelectMany(c => c.ViewTree()));
        internal virtual void Inflated(XElement e) { }
        internal virtual void Layout() { foreach (var c in Children.ToList()) c.Layout(); }
        internal virtual string Describe() => "";
        internal virtual IEnumerable<string> DumpLines() => Enumerable.Empty<string>();

        // Android lays a view out on the next frame after its data changes.
        bool layoutPosted;
        internal void PostLayout()
        {
            if (layoutPosted) return;
            layoutPosted = true;
            AndroidStub.UiThread.Post(() => { layoutPosted = false; if (Visibility == ViewStates.Visible) Layout(); });
        }

        /// <summary>
        /// These do nothing in this stub: colour, background, padding and redraws are never kept or
        /// applied.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public bool RequestFocus() => Focusable;
        public void Invalidate() { }
        public void RefreshDrawableState() { }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        internal override IEnumerable<View> Children => children;

        public void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            // An index past the end just appends here, where Android throws
            // IndexOutOfBoundsException.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view)) view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in children) c.Parent = null;
            children.Clear();
        }

        public override View FindViewById(int id)
        {
            if (id != 0 && Id == id) return this;
            foreach (var c in Children)
            {
                var v = c.FindViewById(id);
                if (v != null) return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            /// <summary>
            /// The width and height are ignored in this stub.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }

    public interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        int Size();
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        IMenuItem SetChecked(bool value);
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }

        public void Inflate(int menuRes, IMenu menu)
        {
            var xml = AndroidStub.AppResources.Xml(menuRes) ?? throw new InflateException("No menu resource #0x" + menuRes.ToString("x"));
            // Only the id and title of top-level item elements are read; groups, submenus, icons
            // and the other item attributes Android reads are ignored, and each item gets group 0.
            foreach (var e in xml.Elements().Where(e => e.Name.LocalName == "item"))
                menu.Add(0, LayoutInflater.ResId(LayoutInflater.Attr(e, "id")), menu.Size(), AndroidStub.AppResources.Resolve(LayoutInflater.Attr(e, "title")) ?? "");
        }
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; internal set; }
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3, Right = 5, Start = 8388611, End = 8388613
    }

}

namespace AndroidStub
{
    // The phone's one screen, upright.
    public class PhoneWindowManager : Java.Lang.Object, Android.Views.IWindowManager
    {
        public static readonly PhoneWindowManager Instance = new PhoneWindowManager();
        public Android.Views.Display DefaultDisplay { get; } = new Android.Views.Display();
    }

    // The menu of a NavigationView (or an activity's options menu).
    public class ViewMenu : Java.Lang.Object, Android.Views.IMenu
    {
        readonly List<ViewMenuItem> items = new List<ViewMenuItem>();
        internal IEnumerable<ViewMenuItem> Items => items;

        public Android.Views.IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // Items keep the order of the Add calls, since the order argument is ignored; Android
            // sorts menu items by order.
            var item = new ViewMenuItem(groupId, itemId, title);
            items.Add(item);
            return item;
        }

        public Android.Views.IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
        public int Size() => items.Count;

        public Android.Views.IMenuItem Find(string idName) =>
            items.FirstOrDefault(i => string.Equals(AppResources.Name(i.ItemId), idName, StringComparison.OrdinalIgnoreCase));
    }

    public class ViewMenuItem : Java.Lang.Object, Android.Views.IMenuItem
    {
        public ViewMenuItem(int groupId, int itemId, string title) { ItemId = itemId; TitleFormatted = new Java.Lang.String(title); }
        public int ItemId { get; }
        public Java.Lang.ICharSequence TitleFormatted { get; }
        public bool IsChecked { get; private set; }
        public Android.Views.IMenuItem SetChecked(bool value) { IsChecked = value; return this; }
    }
}
