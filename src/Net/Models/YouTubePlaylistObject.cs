using System.Collections.Generic;

namespace WELVONOR.Models
{
    /// <summary>
    /// The YouTube Data API's playlistItems reply, as far as the video ids.
    /// </summary>
    public class YouTubePlaylistObject
    {
        public List<Item> items { get; set; }

        public class Item
        {
            public ItemSnippet snippet { get; set; }
        }

        public class ItemSnippet
        {
            public ResourceId resourceId { get; set; }
        }

        public class ResourceId
        {
            public string videoId { get; set; }
        }
    }
}
