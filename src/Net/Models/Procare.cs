namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A priced item of a scheduled service per model and variant. Intervals reads "… / N …", N
    /// being the mileage that orders the intervals; SORTNO orders the items within one.
    /// </summary>
    public class Procare
    {
        public string Model { get; set; }
        public string Variant { get; set; }
        public string Intervals { get; set; }
        public int SORTNO { get; set; }
        public string Description { get; set; }
        public decimal TotalCost { get; set; }
    }
}
