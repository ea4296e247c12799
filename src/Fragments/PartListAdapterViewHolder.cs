/*
 * Holds the image view and four text views that the grid and list adapters look up in each cell
 * before filling them in. It derives from Partlist.
 */
using Android.Widget;
using FFImageLoading.Views;
using WELVONOR.Net.Models;

namespace WELVONOR.Fragments
{
    class PartListAdapterViewHolder : Partlist
    {
        public ImageViewAsync imgPartno { get; set; }
        public TextView txtPartno { get; set; }
        public TextView txtPartname { get; set; }
        public TextView txtModel { get; set; }
        public TextView txtPrice { get; set; }
    }
}
