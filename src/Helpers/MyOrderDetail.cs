/*
 * Holds one order's full summary: product count, amounts, tax, shipping charge, discount, total,
 * status, date, tracking number and courier.
 */
using System;

namespace WELVONOR.Helpers
{
    public class MyOrderDetail
    {
        public int OrderId { get; set; }
        public int TotalProduct { get; set; }
        /// <summary>
        /// Every money and tax field here is a string; only OrderDate is a DateTime and the two
        /// counts are ints.
        /// </summary>
        public string SubTotal { get; set; }
        public string TaxPercentage { get; set; }
        public string SaleTax { get; set; }
        public string ShippingHandlingCharge { get; set; }
        public string OrderTotal { get; set; }
        public string OrderStatus { get; set; }
        public DateTime OrderDate { get; set; }
        public string Discount { get; set; }
        public string TrackingNumber { get; set; }
        public string Courier { get; set; }
    }
}
