/*
 * Summarises one order for a list: id, product count, price and status as strings, and a DateTime
 * order date.
 */
using System;

namespace WELVONOR.Helpers
{
    public class MyOrder
    {
        public int OrderId { get; set; }
        public int TotalProduct { get; set; }
        public string CheckoutPrice { get; set; }
        public string OrderStatus { get; set; }
        public DateTime OrderDate { get; set; }
    }
}
