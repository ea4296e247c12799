namespace WELVONOR.Net.Models
{
    /// <summary>
    /// Car price list: one row per model, variant, colour and price region.
    /// </summary>
    public class Product
    {
        public string Model { get; set; }
        public string Variant { get; set; }
        public string Color { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public bool Deleted { get; set; }
        public int Sort { get; set; }
        public decimal Price { get; set; }
    }
}
