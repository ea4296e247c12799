/*
 * Supplies award rows for a list view. The given awards are sorted newest RecordDate first, and
 * each row shows an image loaded from its ImageUrl together with the award name.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using WELVONOR.Helpers;
using WELVONOR.Droid;

namespace WELVONOR.Fragments
{
    public class OutletAwardAdapter : BaseAdapter<AwardList>
    {
        static object dbLock = new object();
        readonly string dbPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "welvonor.db");
        Activity context;
        MapsDetailFragment fragment;
        List<AwardList> list;

        public OutletAwardAdapter(Activity _context, List<AwardList> _list, MapsDetailFragment fragment)
        {
            context = _context;
            // ToList builds a new list, so this sort does not reorder the caller's list, and later
            // changes to the caller's list are not seen here.
            list = _list.OrderByDescending(x => x.RecordDate).ToList();
            this.fragment = fragment;
        }

        public override int Count
        {
            get { return list.Count; }
        }
        public override long GetItemId(int position)
        {
            // The id is the position in the sorted list, not an award key.
            return position;
        }
        public override AwardList this[int index]
        {
            get { return list[index]; }
        }
        /// <summary>
        /// Each call inflates a fresh row and binds the award at that position in the sorted list.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = context.LayoutInflater.Inflate(Resource.Layout.custom_outletawarditem, parent, false);
            var obj = list[position];

            var image = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgAwardItem);

            // The image is downsampled to 300 by 300 and retried up to three times, 200 ms apart.
            ImageService.Instance.LoadUrl(obj.ImageUrl).Retry(3, 200).DownSample(300, 300).Into(image);

            var txtAwardTitle = view.FindViewById<TextView>(Resource.Id.txtAwardTitle);
            txtAwardTitle.Text = obj.AwardName.ToString();

            return view;
        }
    }
}
