/*
 * Carries one order confirmation: customer email, order, shipping and payment status ids, decimal
 * subtotals, tax and total, shipping and discount amounts with and without tax, billing and
 * shipping addresses, and payment type.
 */
namespace WELVONOR.Helpers
{
    public class ConfirmOrderDetails
    {
        public string email { get; set; }
        public int orderStatusId { get; set; }
        public int shippingStatusId { get; set; }
        public int paymentStatusId { get; set; }
        public decimal orderSubtotalInclTax { get; set; }
        public decimal orderSubtotalExclTax { get; set; }
        public decimal orderTax { get; set; }
        public decimal orderTotal { get; set; }
        /// <summary>
        /// The per-item fields from productId through priceExclTax are strings, unlike the decimal
        /// order-level amounts, so arithmetic on them needs parsing first.
        /// </summary>
        public string productId { get; set; }
        public string productColor { get; set; }
        public string quantity { get; set; }
        public string unitPriceInclTax { get; set; }
        public string unitPriceExclTax { get; set; }
        public string priceInclTax { get; set; }
        public string priceExclTax { get; set; }
        public decimal OrderShippingInclTax { get; set; }
        public decimal OrderShippingExclTax { get; set; }      
        public decimal OrderSubTotalDiscountInclTax { get; set; }
        public decimal OrderSubTotalDiscountExclTax { get; set; }
        public string BillingAddress { get; set; }
        public string ShippingAddress { get; set; }
        public string PaymentType { get; set; }
    }
}
