/*
 * Supplies rows to a list widget from a list of ServiceSlot records, one row per element, reusing
 * a row view when the widget passes one in. The adapter keeps the caller's list reference, so
 * Count and the indexer always reflect that list's current contents.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Helpers;

namespace WELVONOR.Fragments
{
    public class ServiceSlotListAdapter : BaseAdapter<ServiceSlot>
    {
        Activity context;
        List<ServiceSlot> list;
        public ServiceSlotListAdapter(Activity _context, List<ServiceSlot> _list)
        {
            context = _context;
            list = _list;
        }

        public override int Count => list.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override ServiceSlot this[int index] => list[index];

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;


            if (view == null)
            {
                view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.cluster_bottomsheet_service_time_row, parent, false);
            }

            ServiceSlot item = this[position];
            view.FindViewById<TextView>(Resource.Id.bayNoTxt).Text = item.bayNumber;
            view.FindViewById<TextView>(Resource.Id.saTxt).Text = item.sa;
            // Joins the start and end with a hyphen, e.g. from "09:00" and to "10:00" give
            // "09:00-10:00".
            view.FindViewById<TextView>(Resource.Id.timeTxt).Text = item.from + "-" + item.to;

            return view;

        }
    }
}
