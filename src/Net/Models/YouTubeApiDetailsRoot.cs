using System.Collections.Generic;

namespace WELVONOR.Models
{
    /// <summary>
    /// The YouTube Data API's videos reply (part=snippet,statistics).
    /// </summary>
    public class YouTubeApiDetailsRoot
    {
        public List<YouTubeApiDetailsItem> items { get; set; }
    }
}
