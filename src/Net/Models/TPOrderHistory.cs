namespace WELVONOR.Net.Models
{
    /// <summary>
    /// An internet-data top-up order of one of the user's cars. OrderDate is "dd/MM/yyyy HH:mm:ss".
    /// </summary>
    public class TPOrderHistory
    {
        public string Email { get; set; }
        public string OrderNo { get; set; }
        public bool Deleted { get; set; }
        public string RegNo { get; set; }
        public string IccId { get; set; }
        public string OrderDate { get; set; }
        /// <summary>1 Hold, 2 Processing, 3 Submitted, 4 Completed, other Created.</summary>
        public int OrderStatus { get; set; }
        /// <summary>1 Signature Not Match, 2 Rejected, 3 Not Approved, 4 Success, other Not Received.</summary>
        public int PaymentStatus { get; set; }
        public string Description { get; set; }
        public string Amount { get; set; }
    }
}
