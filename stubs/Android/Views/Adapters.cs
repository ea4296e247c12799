// Stands in for Android.Widget's adapter views (AdapterView, ListView, GridView, Spinner) and adapters (BaseAdapter, ArrayAdapter).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidStub;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => ArrayAdapter.Wrap(this[position]);
    }

    // Like Xamarin's binding, it keeps a copy of the list it was given.
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        readonly List<object> items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            this.context = context;
            resource = textViewResourceId;
            // The list is copied when the adapter is built, so later changes to the caller's list
            // do not show up here, even after NotifyDataSetChanged.
            items = objects.Cast<object>().ToList();
        }

        internal static Java.Lang.Object Wrap(object item) =>
            item as Java.Lang.Object ?? (item is string s ? new Java.Lang.String(s) : item == null ? null : new Android.Runtime.JavaObject(item));

        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => Wrap(items[position]);
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) => Row(resource, position, convertView, parent);

        View Row(int layout, int position, View convertView, ViewGroup parent)
        {
            var row = convertView ?? LayoutInflater.From(context).Inflate(layout, parent, false);
            var text = row as TextView ?? row.FindViewById<TextView>(Android.Resource.Id.Text1)
                ?? throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView");
            // A null item shows as the text "null" here, whereas Android's ArrayAdapter calls
            // toString() on each item.
            text.Text = items[position]?.ToString() ?? "null";
            return row;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.ToList()) { }
    }

    public abstract class AdapterView : ViewGroup, IRows
    {
        readonly List<View> rows = new List<View>();
        IAdapter adapter;
        bool dirty;

        protected AdapterView(Context context) : base(context) { Clickable = true; }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// This carries only the position; Xamarin's ItemClickEventArgs also gives the parent, the
        /// clicked view and the row id.
        /// </summary>
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        internal IAdapter RawAdapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.Changed -= OnChanged;
                adapter = value;
                if (adapter is BaseAdapter now) now.Changed += OnChanged;
                rows.Clear();
                AdapterSet();
                OnChanged();
            }
        }

        public int Count => adapter?.Count ?? 0;
        public Java.Lang.Object GetItemAtPosition(int position) => adapter == null || position < 0 || position >= adapter.Count ? null : adapter.GetItem(position);

        void OnChanged() { dirty = true; DataChanged(); PostLayout(); }
        protected virtual void DataChanged() { }
        protected virtual void AdapterSet() { }

        internal override IEnumerable<View> Children => rows;
        IReadOnlyList<View> IRows.Rows => rows;
        bool IRows.ClickRow(int position) => ClickRow(position);

        // After a data change, asks the adapter for every row, handing back the row view it made last time as convertView.
        internal override void Layout()
        {
            if (!dirty) { base.Layout(); return; }
            dirty = false;
            var old = rows.ToList();
            rows.Clear();
            for (int i = 0; i < Count; i++)
            {
                var row = RowView(i, i < old.Count ? old[i] : null);
                row.Parent = this;
                rows.Add(row);
            }
            base.Layout();
        }

        internal virtual View RowView(int position, View convertView) => adapter.GetView(position, convertView, this);

        internal int RowOf(View row) => rows.IndexOf(row);

        internal virtual bool ClickRow(int position)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        protected void RaiseSelected(int position) =>
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context) { }
        public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
    }

    public class ListView : AbsListView { public ListView(Context context) : base(context) { } }
    public class GridView : AbsListView { public GridView(Context context) : base(context) { } }

    // Like Android's Spinner: selection moves to 0 when data arrives, and ItemSelected is raised after the
    // current UI message whenever the selected position differs from the one last reported (a new adapter
    // forgets the last report, so it raises ItemSelected for its first row).
    public class Spinner : AdapterView
    {
        int selected = -1, reported = -1;
        View selectedView;

        public Spinner(Context context) : base(context) { }

        public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set => RawAdapter = value; }
        public Java.Lang.Object SelectedItem => GetItemAtPosition(selected);

        public void SetSelection(int position) { selected = position >= 0 && position < Count ? position : selected; Report(); }

        protected override void AdapterSet() { reported = -1; selected = -1; }

        protected override void DataChanged()
        {
            if (Count == 0) selected = -1;
            else if (selected < 0 || selected >= Count) selected = 0;
            Report();
        }

        void Report() => UiThread.Post(() =>
        {
            if (selected == reported) return;
            reported = selected;
            // Losing the selection raises no event here, while Android calls onNothingSelected.
            if (selected < 0) return;
            selectedView = RawAdapter.GetView(selected, selectedView, this);
            RaiseSelected(selected);
        });

        /// <summary>
        /// Every row of a spinner is built with GetDropDownView here, while Android uses those
        /// views only for the open drop-down list.
        /// </summary>
        internal override View RowView(int position, View convertView) => Adapter.GetDropDownView(position, convertView, this);

        internal override bool ClickRow(int position) { SetSelection(position); return true; }

        internal override string Describe() => selected < 0 ? "" : $" selected={selected} " + ViewCommands.Quote(SelectedItem?.ToString() ?? "null");
    }
}

namespace AndroidStub
{
    // Views whose rows come from an adapter; the device numbers these rows.
    interface IRows
    {
        IReadOnlyList<Android.Views.View> Rows { get; }
        bool ClickRow(int position);
    }
}
