// Stands in for AndroidX.RecyclerView.Widget (RecyclerView, its Adapter and ViewHolder, LinearLayoutManager).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using AndroidStub;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup, IRows
    {
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;
        LayoutManager layoutManager;
        bool dirty;

        public RecyclerView(Context context) : base(context) { Clickable = true; }

        /// <summary>
        /// Unlike AndroidX, where setting a layout manager also requests a new layout, this stub
        /// only stores the manager.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        public void SetAdapter(Adapter value)
        {
            if (adapter != null) adapter.Changed -= MarkDirty;
            adapter = value;
            if (adapter != null) adapter.Changed += MarkDirty;
            holders.Clear();
            MarkDirty();
        }

        void MarkDirty() { dirty = true; PostLayout(); }

        internal override IEnumerable<View> Children => holders.Select(h => h.ItemView);
        IReadOnlyList<View> IRows.Rows => holders.Select(h => h.ItemView).ToList();

        // Without a layout manager RecyclerView lays out nothing, as on Android. Otherwise every row gets a
        // holder bound to its position.
        internal override void Layout()
        {
            if (dirty && adapter != null && layoutManager != null)
            {
                dirty = false;
                int count = adapter.ItemCount;
                if (holders.Count > count) holders.RemoveRange(count, holders.Count - count);
                // Every item gets its own holder and is bound again on each layout after a change,
                // whereas AndroidX creates and binds holders only for rows on screen and reuses
                // them.
                for (int i = 0; i < count; i++)
                {
                    if (i == holders.Count)
                    {
                        var h = adapter.OnCreateViewHolder(this, 0);
                        h.ItemView.Parent = this;
                        holders.Add(h);
                    }
                    holders[i].AdapterPosition = i;
                    adapter.OnBindViewHolder(holders[i], i);
                }
            }
            base.Layout();
        }

        bool IRows.ClickRow(int position) => holders[position].ItemView.PerformClick();

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual long GetItemId(int position) => -1;
            public void NotifyItemRemoved(int position) => Changed?.Invoke();
            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }
}
