namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A safety video of the tables service's YouTube list.
    /// </summary>
    public class YouTube
    {
        public string Title { get; set; }
        public string ChannelTitle { get; set; }
        public string VideoId { get; set; }
        public string StandardThumbnailUrl { get; set; }
        public string ViewCount { get; set; }
        public string PublishedAtHumanized { get; set; }
    }
}
