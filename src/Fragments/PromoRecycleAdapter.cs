/*
 * Binds promotion cards to a RecyclerView. Each card's image is loaded from its URL with retries,
 * and its share and explore buttons act on the promotion the card currently shows. Button handlers
 * are attached once, when a holder is created, and look up the promotion through the holder's
 * AdapterPosition at click time, so a recycled holder acts on whatever it is bound to now.
 * PromoViewHolder finds the card's views by id once, when the card is inflated.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading;
using WELVONOR.Net.Models;
using Plugin.Share;
using Plugin.Share.Abstractions;

namespace WELVONOR.Fragments
{
	public class PromoRecycleAdapter : RecyclerView.Adapter {

        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Held by reference; ItemCount, every bind and every button click read it at the moment
        /// they run.
        /// </summary>
        public List<Promotion> mPromoList;
        string titlepromo;

        public PromoRecycleAdapter(List<Promotion> promoList)
        {
            mPromoList = promoList;
        }

        public override int ItemCount => mPromoList.Count;

        /// <summary>
        /// The position doubles as the id, so a promotion's id changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// Only the image is bound per position; the cast assumes every holder came from
        /// OnCreateViewHolder below.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as PromoViewHolder;

            // ImageUrl must be non-null for ToString. Retry(3, 200) lets the loader try a failed
            // download up to three more times, waiting 200 ms between attempts.
            ImageService.Instance.LoadUrl(mPromoList[position].ImageUrl.ToString())
                  .Retry(3, 200)
                  .Into(vh.promoImg);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The row layout must contain promoImage, shareBtn and exploreBtn, since the handlers
            // below are attached to the buttons found there.
            var vh = new PromoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.parts_row, parent, false), OnClick);

            // The share service is resolved once per holder and captured by both click handlers.
            IShare share = Plugin.Share.CrossShare.Current;

            // Handlers are added when the holder is created, not on each bind, so they don't pile
            // up when holders are recycled.
            vh.shareBtn.Click += (object sender, EventArgs e) =>
            {
                var options = new ShareMessage();

                // AdapterPosition is read when the button is clicked; Title, Description and
                // LinkUrl must be non-null for their ToString calls.
                options.Title = mPromoList[vh.AdapterPosition].Title.ToString();
                options.Text = mPromoList[vh.AdapterPosition].Description.ToString();
                options.Url = mPromoList[vh.AdapterPosition].LinkUrl.ToString();
                share.Share(options);

            };

            vh.exploreBtn.Click += (object sender, EventArgs e) =>
            {
                // Opens the promotion's link in a browser through the share plugin, using the
                // card's position at click time.
                share.OpenBrowser(mPromoList[vh.AdapterPosition].LinkUrl.ToString());
            };
            return vh;
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick(this, obj);
            }
        }

        Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                try
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return imageBitmap;
        }
    }


    /// <summary>
    /// Keeps one card's view references, found by id in the inflated row; an id missing from the
    /// layout leaves its property null.
    /// </summary>
    public class PromoViewHolder : RecyclerView.ViewHolder
    {
        public FFImageLoading.Views.ImageViewAsync promoImg { get; set; }

        public Button shareBtn { get; set; }

        public Button exploreBtn { get; set; }


        public TextView Caption { get; set; }

        public PromoViewHolder(View itemview, Action<int> listener) : base(itemview)
        {
            promoImg = itemview.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.promoImage);

            shareBtn = itemview.FindViewById<Button>(Resource.Id.shareBtn);

            exploreBtn = itemview.FindViewById<Button>(Resource.Id.exploreBtn);
        }
    }
}
