/*
 * Binds a list of YouTubeItem records to a RecyclerView, one cluster_video row per item showing
 * its title and channel title. OnCreateViewHolder builds a VideoViewHolder and hands it the
 * adapter's OnClick. A tap on a row then travels from the holder's click handler through OnClick
 * to any ItemClick subscribers, carrying the row's position. The adapter keeps the caller's list
 * reference rather than a copy.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using WELVONOR.Models;

namespace WELVONOR.Fragments
{
    public class VideoRecycleAdapter : RecyclerView.Adapter
    {
        public List<YouTubeItem> mVideoList;
        /// <summary>
        /// Raised with the tapped row's adapter position; the sender is this adapter.
        /// </summary>
        public event EventHandler<int> ItemClick;

        public VideoRecycleAdapter(List<YouTubeItem> videoList)
        {
            mVideoList = videoList;

        }

        public override int ItemCount => mVideoList.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // Assumes every holder was created by OnCreateViewHolder below; any other holder type
            // makes vh null.
            var vh = holder as VideoViewHolder;
            vh.channelTitle.Text = mVideoList[position].ChannelTitle.ToString();
            vh.titleVideo.Text = mVideoList[position].Title.ToString();

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cluster_video, parent, false);
            return new VideoViewHolder(view, OnClick);
        }

        void OnClick(int obj)
        {
            // With no subscribers the null-conditional call does nothing, so taps are simply
            // ignored.
            ItemClick?.Invoke(this, obj);
        }
    }

    public class VideoViewHolder : RecyclerView.ViewHolder
    {
        public TextView titleVideo { get; set; }
        public TextView channelTitle { get; set; }

        /// <summary>
        /// A tap on the row calls the listener with the row's position at tap time.
        /// </summary>
        public VideoViewHolder(View itemview, Action<int> listener) : base(itemview)
        {
            titleVideo = itemview.FindViewById<TextView>(Resource.Id.titleVideo);
            channelTitle = itemview.FindViewById<TextView>(Resource.Id.channelTitle);
            itemview.Click += (sender, e) => listener(AdapterPosition);
        }
    }
}
