using System;
using SQLite;

namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A news inbox item. IsRead is kept on the device: 0 new, 1 notified, 2 opened.
    /// </summary>
    public class New
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int ItemId { get; set; }
        public bool Deleted { get; set; }
        public int IsRead { get; set; }
        public DateTime CreatedAt { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
