/*
 * Describes one discount offer: name, percentage, optional UTC start and end, coupon code, and two
 * limits typed as object, so any value, including null, fits them.
 */
using System;

namespace WELVONOR.Helpers
{
    public class NotificationDetails
    {
        public string Name { get; set; }
        public float DiscountPercentage { get; set; }
        public object MaximumDiscountAmount { get; set; }
        public DateTime? StartDateUtc { get; set; }
        public DateTime? EndDateUtc { get; set; } 
        public string CouponCode { get; set; }
        public object MaximumDiscountedQuantity { get; set; } 
    }
}
