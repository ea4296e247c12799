/*
 * Describes one ordered product for feedback: order and product ids, purchase, shipping and
 * delivery dates kept as strings, name, quantity, and image bytes with id and MIME type.
 */
namespace WELVONOR.Helpers
{
    public class FeedbackDetails
    {
        public int OrderId { get; set; }
        public int ProductId { get; set; }
        public string PurchaseDate { get; set; }
        public string ShippingDate { get; set; }
        public string DeliveryDate { get; set; }
        public string ProductName { get; set; }
        public int ProductQuantity { get; set; }
        public byte[] ProductImage { get; set; }
        public string ImageId { get; set; }
        public string MimeType { get; set; }
    }
}
