/*
 * Binds a list of Partlist items to grid cells. The adapter keeps the caller's list by reference,
 * so Count, the indexer and GetView all read the same live data. For each position, GetView reuses
 * or inflates a gridcell_mydamaged cell and collects its five views into a
 * PartListAdapterViewHolder. It then starts an asynchronous image load whose URL is built from the
 * part number, and fills in the part number, name, model and formatted price.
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
    public class GridViewAdapter : BaseAdapter<Partlist>
    {
        /// <summary>
        /// Supplies the LayoutInflater used when no recycled cell is available.
        /// </summary>
        private Activity activity;
        /// <summary>
        /// The same List instance passed to the constructor, not a copy, so the caller's later
        /// edits to it show up here.
        /// </summary>
        List<Partlist> lstPart;

        public GridViewAdapter(Activity activity, List<Partlist> lstPartData)
        {
            this.activity = activity;
            lstPart = lstPartData;

        }
        public override Partlist this[int position]
        {
            // A position outside 0..Count-1 throws from the List indexer.
            get { return lstPart[position]; }
        }

        public override int Count { get { return lstPart.Count; } }
        public override long GetItemId(int position)
        {
            // The id is just the position, so an item's id changes when items before it are
            // inserted or removed.
            return position;
        }
       
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PartListAdapterViewHolder holder = new PartListAdapterViewHolder();
            // A non-null convertView is an earlier cell of this layout being recycled. Only when
            // it is null is a new cell inflated, with attachToRoot false because the grid attaches
            // the returned view itself.
            View view = convertView ?? activity.LayoutInflater.Inflate(Resource.Layout.gridcell_mydamaged, parent, false);
            holder.imgPartno = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgPartno);
            holder.txtPartno = view.FindViewById<TextView>(Resource.Id.txtPartno);
            holder.txtPartname = view.FindViewById<TextView>(Resource.Id.txtPartname);
            holder.txtModel = view.FindViewById<TextView>(Resource.Id.txtModel);
            holder.txtPrice = view.FindViewById<TextView>(Resource.Id.txtPrice);

            // 3. Load url image
            var imgUrl = "https://storage.example/partspublic/" + lstPart[position].PPrtNo + ".jpg";

            // Up to 3 retries 200 ms apart, decoded down to about 300x300 to limit memory, with
            // no_image.png shown while loading and again if every attempt fails.
            ImageService.Instance.LoadUrl(imgUrl)
                .Retry(3, 200)
                .DownSample(300,300)
                .LoadingPlaceholder("no_image.png", ImageSource.CompiledResource)
                .ErrorPlaceholder("no_image.png", ImageSource.CompiledResource)
                .Into(holder.imgPartno);
            holder.txtPartno.Text = lstPart[position].PPrtNo;
            holder.txtPartname.Text = lstPart[position].PPrtNm; 
            holder.txtModel.Text = lstPart[position].PModel;


            // For example, a price of 1234.5 becomes "RM1,234.50" under a culture that uses comma
            // grouping and a dot decimal, since N2 always gives two decimals.
            holder.txtPrice.Text = "RM" + string.Format("{0:N2}", Convert.ToDecimal(lstPart[position].PPrice));

            return view;
        }
    }
}
