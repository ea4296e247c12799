/*
 * Adapts a JavaList of CategoryDetails to an Android list view. Count and GetItem read that list
 * directly, GetItemId reuses the position as the id, and GetView inflates a categorylist row on
 * each call and shows the category's Name in it.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WELVONOR.Helpers;
namespace WELVONOR.Fragments
{
    public class FilterListViewAdapter : BaseAdapter
    {
        private Context context;
        private LayoutInflater inflater;

        JavaList<CategoryDetails> categorylisting;

        public FilterListViewAdapter(Context context, JavaList<CategoryDetails> categorylisting)
        {
            this.context = context;
            this.categorylisting = categorylisting;
            // The inflater is fetched once here and reused by every GetView call.
            this.inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // The cast to the non-generic JavaList makes Get return the Java.Lang.Object that
            // BaseAdapter requires.
            return ((JavaList)categorylisting).Get(position);
        }

        public override long GetItemId(int position)
        {
            // For example, the third row gets id 2.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var holder = new FilterListViewViewHolder();
            // With attachToRoot false, the row takes its layout params from parent, and the list
            // view adds the row itself.
            View view = inflater.Inflate(Resource.Layout.categorylist, parent, false);
            holder.Checkbox = view.FindViewById<CheckBox>(Resource.Id.checkbox);
            holder.Name = view.FindViewById<TextView>(Resource.Id.categoryName);
            // The position must lie between 0 and Count minus 1.
            holder.Name.Text = categorylisting[position].Name;

            holder.Checkbox.Click += (sender, e) =>
            {
            };

            return view;
        }

        public override int Count
        {
            get { return categorylisting.Count; }
        }
    }

    class FilterListViewViewHolder : Java.Lang.Object
    {
        public CheckBox Checkbox { get; set; }
        public TextView Name { get; set; }
    }
}
