/*
 * A row of the local Promotion table. NewsReceiver takes the highest ItemId in that table and
 * passes it to the news sync.
 */
using System;

namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A promotion (Type 1), after-sales happening (2) or news card (3).
    /// </summary>
    public class Promotion
    {
        public int ItemId { get; set; }
        public int Type { get; set; }
        public DateTime PubStartDate { get; set; }
        public DateTime PubEndDate { get; set; }
        public bool Deleted { get; set; }
        public string ImageUrl { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LinkUrl { get; set; }
    }
}
