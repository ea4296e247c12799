/*
 * Holds one product review: its id, product id, reviewer email, integer rating, text and creation
 * date.
 */
using System;

namespace WELVONOR.Helpers
{
    public class ProductReviewsDetails
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string EmailId { get; set; }
        public int Rating { get; set; }
        public string ReviewText { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
