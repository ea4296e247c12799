using System;

namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A repair-order line of one of the user's cars. An empty Chassis marks a record the user added
    /// (deletable).
    /// </summary>
    public class MyServiceList
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string RegNo { get; set; }
        public string Chassis { get; set; }
        public bool Deleted { get; set; }
        public DateTime RORefDate { get; set; }
        public string RONumber { get; set; }
        public string RODate { get; set; }
        public string OutletName { get; set; }
        public int Mileage { get; set; }
        public decimal TotalInvoice { get; set; }
        public string SAName { get; set; }
        public string MaterialDescription { get; set; }
        public decimal Quantity { get; set; }
    }
}
