/*
 * Mirrors one item of the YouTube Data API videos reply, so JSON can be deserialized straight into
 * it. The lower-case property names are the reply's keys, and the nested classes follow its
 * snippet, thumbnails and statistics objects.
 */
using System;
using System.Collections.Generic;

namespace WELVONOR.Models
{
    /// <summary>
    /// One video of the YouTube Data API's videos reply; names as in its JSON.
    /// </summary>
    public class YouTubeApiDetailsItem
    {
        public string id { get; set; }
        public Snippet snippet { get; set; }
        public Statistics statistics { get; set; }

        public class Snippet
        {
            public string title { get; set; }
            public string description { get; set; }
            public string channelTitle { get; set; }
            public string playlistId { get; set; }
            /// <summary>
            /// Filled from the reply's ISO 8601 timestamp.
            /// </summary>
            public DateTime publishedAt { get; set; }
            public List<string> tags { get; set; }
            public Thumbnails thumbnails { get; set; }
        }

        public class Thumbnails
        {
            /// <summary>
            /// The @ lets the keyword default serve as the property name, matching the reply's
            /// "default" key. Any size missing from a reply stays null.
            /// </summary>
            public Thumbnail @default { get; set; }
            public Thumbnail medium { get; set; }
            public Thumbnail high { get; set; }
            public Thumbnail standard { get; set; }
            public Thumbnail maxres { get; set; }
        }

        public class Thumbnail
        {
            public string url { get; set; }
        }

        public class Statistics
        {
            public string viewCount { get; set; }
            public string likeCount { get; set; }
            public string dislikeCount { get; set; }
            public string favoriteCount { get; set; }
            public string commentCount { get; set; }
        }
    }
}
