// The device's view side: prints the screen's views and plays the user's taps, typing and picks on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Gms.Maps;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Navigation;
using Google.Android.Material.Tabs;

namespace AndroidStub
{
    public static class ViewCommands
    {
        // One line a visible view: id name, class, what it shows; adapter rows numbered [n]; indented by depth.
        public static void Dump(View root, TextWriter w)
        {
            root.Layout();
            Dump(root, w, 1, "");
        }

        static void Dump(View v, TextWriter w, int depth, string prefix)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var indent = new string(' ', depth * 2);
            w.WriteLine($"{indent}{prefix}{IdName(v.Id)} {v.GetType().Name}{v.Describe()}{(v.Enabled ? "" : " disabled")}");
            int row = 0;
            foreach (var c in v.Children) Dump(c, w, depth + 1, v is IRows ? $"[{row++}] " : "");
            foreach (var line in v.DumpLines()) w.WriteLine($"{indent}  {line}");
        }

        internal static string Quote(string s) => "\"" + s.Replace("\n", "\\n") + "\"";

        static string IdName(int id) => id == 0 ? "-" : AppResources.Name(id)
            ?? (id == Android.Resource.Id.Text1 ? "text1" : "0x" + id.ToString("x"));

        static IEnumerable<View> Visible(View v) =>
            v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { v }.Concat(v.Children.SelectMany(Visible));

        public static View Find(View root, string idName)
        {
            root.Layout();
            return Visible(root).FirstOrDefault(v => v.Id != 0 && string.Equals(IdName(v.Id), idName, StringComparison.OrdinalIgnoreCase));
        }

        static bool Usable(View v)
        {
            if (v.Enabled) return true;
            Device.Print($"{IdName(v.Id)} is disabled");
            return false;
        }

        public static bool Tap(View root, string id)
        {
            var v = Find(root, id);
            if (v == null) return false;
            if (Usable(v)) Click(v);
            return true;
        }

        // As a touch does: the tapped view takes the click if it is clickable, else the nearest clickable
        // parent, or the list whose row it is in.
        static void Click(View v)
        {
            for (; v != null; v = v.Parent as View)
            {
                if (v.TakesClicks) { v.PerformClick(); return; }
                if (v.Parent is AdapterView list) { list.ClickRow(list.RowOf(v)); return; }
            }
        }

        public static bool TapRow(View root, string listId, int n, string idInRow)
        {
            if (!(Find(root, listId) is IRows list) || n < 0 || n >= list.Rows.Count) return false;
            if (idInRow == null) { if (Usable((View)list)) list.ClickRow(n); return true; }
            // a view without an id (e.g. a button made in code) is named by its class
            var unnamed = Visible(list.Rows[n]).FirstOrDefault(v => v.Id == 0 && v.GetType().Name == idInRow);
            if (unnamed != null) { if (Usable(unnamed)) Click(unnamed); return true; }
            return Tap(list.Rows[n], idInRow);
        }

        public static bool Type(View root, string id, string text)
        {
            if (!(Find(root, id) is EditText v)) return false;
            // The new text replaces everything the field held in one assignment, whereas typing on
            // a device inserts characters one at a time at the cursor.
            if (Usable(v)) v.Text = text;
            return true;
        }

        public static bool Check(View root, string id)
        {
            if (!(Find(root, id) is CompoundButton v)) return false;
            if (Usable(v)) v.PerformClick();
            return true;
        }

        public static bool Pick(View root, string spinnerId, int n)
        {
            if (!(Find(root, spinnerId) is Spinner s) || n < 0 || n >= s.Count) return false;
            // The spinner's selection is set directly, and no dropdown or dialog is shown, whereas
            // a user on a device first opens the spinner's popup and then taps a row.
            if (Usable(s)) s.SetSelection(n);
            return true;
        }

        public static bool Page(View root, string id, int n)
        {
            switch (Find(root, id))
            {
                case ViewPager pager when pager.Adapter != null && n >= 0 && n < pager.Adapter.Count: pager.CurrentItem = n; return true;
                case TabLayout tabs: return tabs.SelectTab(n);
                default: return false;
            }
        }

        public static bool Menu(View root, string itemId)
        {
            root.Layout();
            foreach (var nav in root.ViewTree().OfType<NavigationView>())
                if (nav.Menu.Find(itemId) is IMenuItem item && nav.Select(item)) return true;
            return false;
        }

        static GoogleMap Map(View root)
        {
            root.Layout();
            return Visible(root).OfType<MapView>().FirstOrDefault()?.Map;
        }

        public static bool Marker(View root, int n) => Map(root)?.ClickMarker(n) == true;
    }
}
