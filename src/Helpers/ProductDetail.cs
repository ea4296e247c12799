/*
 * Describes one product line of an order: ids, name, image bytes with id and MIME type, total
 * price as text, quantity, a status flag and color.
 */
using Android.Media;

namespace WELVONOR.Helpers
{
    public class ProductDetail
    {
        public int OrderId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public byte[] ProductImage { get; set; }
        public string ImageId { get; set; }
        public string TotalPrice { get; set; }
        public int ProductQuantity { get; set; }
        public bool Status { get; set; }
        public string Color { get; set; }
        public string MimeType { get; set; }
    }
}
