/*
 * Binds a list of promotions to rows of a ListView for PromoFragment. Count and the indexer read
 * straight from the list it was given, and each item's id is its position. Each row shows the
 * promotion's link text and an image that FFImageLoading fetches from the promotion's URL.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
	public class PromoListAdapter: BaseAdapter<Promotion>
    {
        /// <summary>
        /// Activity whose LayoutInflater builds every row.
        /// </summary>
        Activity context;
        /// <summary>
        /// Held by reference rather than copied, so Count and the indexer always reflect the
        /// caller's list as it stands at the moment they are read.
        /// </summary>
        List<Promotion> list;

        public PromoListAdapter(Activity _context, List<Promotion> _list)
        {
            context = _context;
            list = _list;
        }

        public override int Count
        {
            get
            {
                return list.Count;
            }
        }

        /// <summary>
        /// The position doubles as the id, so an item's id changes if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Promotion this[int index]
        {
            get
            {
                return list[index];
            }
        }

        /// <summary>
        /// A row is inflated anew on every call, and convertView is not used.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = context.LayoutInflater.Inflate(Resource.Layout.parts_row, parent, false);

            Promotion item = this[position];

            TextView Caption = view.FindViewById<TextView>(Resource.Id.captionid);
            // The caption is filled from LinkUrl, not from Title.
            Caption.Text = item.LinkUrl;

            var ImgImageView = view.FindViewById<ImageViewAsync>(Resource.Id.part_image);
            string imgUrl = item.ImageUrl;

            // Loaded off the UI thread and cached by the image loader, as the promotion cards are.
            ImageService.Instance.LoadUrl(imgUrl)
                  .Into(ImgImageView);

            return view;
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
                catch (Exception ex) {

                }
            }

            return imageBitmap;
        }
    }
}
