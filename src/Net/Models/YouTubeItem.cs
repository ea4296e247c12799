/*
 * Holds the same data as YouTubeApiDetailsItem on one level. VideoId stands for id, each thumbnail
 * size has one URL string, and the statistics counts stay strings as in the reply.
 */
using System;
using System.Collections.Generic;

namespace WELVONOR.Models
{
    /// <summary>
    /// A video flattened from the YouTube Data API's videos reply (snippet and statistics).
    /// </summary>
    public class YouTubeItem
    {
        public string VideoId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ChannelTitle { get; set; }
        public string PlaylistId { get; set; }
        public DateTime PublishedAt { get; set; }
        public string DefaultThumbnailUrl { get; set; }
        public string MediumThumbnailUrl { get; set; }
        public string HighThumbnailUrl { get; set; }
        public string StandardThumbnailUrl { get; set; }
        public string MaxResThumbnailUrl { get; set; }
        /// <summary>
        /// The counts are text, so sorting or comparing them numerically needs parsing first.
        /// </summary>
        public string ViewCount { get; set; }
        public string LikeCount { get; set; }
        public string DislikeCount { get; set; }
        public string FavoriteCount { get; set; }
        public string CommentCount { get; set; }
        public List<string> Tags { get; set; }
    }
}
