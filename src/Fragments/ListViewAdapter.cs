/*
 * Supplies list rows for a List of Partlist, using the same steps as the grid adapter but the
 * list_mydamaged row layout. The list is held by reference and read by Count, the indexer and
 * GetView alike. Each GetView call reuses or inflates a row and looks up its views into a holder.
 * It then queues a downsampled image fetched by part number and writes the part number, name,
 * model and price text.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using WELVONOR.Net;
using WELVONOR.Net.Models;
using System;
using System.Collections.Generic;

namespace WELVONOR.Fragments
{
    public class ListViewAdapter : BaseAdapter<Partlist>
    {
        /// <summary>
        /// Its LayoutInflater creates rows when the ListView offers nothing to recycle.
        /// </summary>
        private Activity activity;
        /// <summary>
        /// Shared with the caller: the constructor stores the reference it is given.
        /// </summary>
        List<Partlist> lstPart;

        public ListViewAdapter(Activity activity, List<Partlist> lstPartData)
        {
            this.activity = activity;
            lstPart = lstPartData;

        }
        public override Partlist this[int position]
        {
            // Throws ArgumentOutOfRangeException for a position past the end of the list.
            get { return lstPart[position]; }
        }

        public override int Count { get { return lstPart.Count; } }
        public override long GetItemId(int position)
        {
            // Position doubles as the row id, so ids are not stable across changes to the list.
            return position;
        }
       
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PartListAdapterViewHolder holder = new PartListAdapterViewHolder();
            // Recycled rows skip inflation. The views are still looked up again below because the
            // holder is not stored on the row.
            View view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.list_mydamaged, parent, false);
            holder.imgPartno = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgPartno);
            holder.txtPartno = view.FindViewById<TextView>(Resource.Id.txtPartno);
            holder.txtPartname = view.FindViewById<TextView>(Resource.Id.txtPartname);
            holder.txtModel = view.FindViewById<TextView>(Resource.Id.txtModel);
            holder.txtPrice = view.FindViewById<TextView>(Resource.Id.txtPrice);

            // 3. Load url image
            var imgUrl = "https://storage.example/partspublic/" + lstPart[position].PPrtNo + ".jpg";
            // The image is requested asynchronously. A failed request is retried 3 times with a
            // 200 ms pause, and no_image.png stands in during loading and after failure.
            ImageService.Instance.LoadUrl(imgUrl)
                .Retry(3, 200)
                .DownSample(300, 300)
                .LoadingPlaceholder("no_image.png", ImageSource.CompiledResource)
                .ErrorPlaceholder("no_image.png", ImageSource.CompiledResource)
                .Into(holder.imgPartno);
            holder.txtPartno.Text = lstPart[position].PPrtNo;
            holder.txtPartname.Text = lstPart[position].PPrtNm;
            holder.txtModel.Text = lstPart[position].PModel;


            // N2 rounds to two decimals with group separators, e.g. 99.999 becomes "RM100.00".
            holder.txtPrice.Text = "RM" + string.Format("{0:N2}", Convert.ToDecimal(lstPart[position].PPrice));

            return view;
        }
    }
}
