/*
 * Describes one catalog product: ids, name, description, decimal price with a currency string,
 * picture bytes with id and MIME type, color, and stock quantity as a string.
 */
using Android.Media;

namespace WELVONOR.Helpers
{
    public class ProductListing
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
        public byte[] PictureBinary { get; set; }
        public string PictureId { get; set; }
        public string MimeType { get; set; }
        public string Color { get; set; }
        public string StockQuantity { get; set; }
    }
}
