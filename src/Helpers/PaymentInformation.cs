/*
 * Links an order id to its billing address, shipping address and payment type.
 */
namespace WELVONOR.Helpers
{
    public class PaymentInformation
    {
        public int OrderId { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string PaymentType { get; set; }
    }
}
