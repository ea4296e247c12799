using System;

namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A car registered by the signed-in user. Chassis is null when the car could not be matched.
    /// </summary>
    public class MyCarList
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public bool Deleted { get; set; }
        public string CarRegNo { get; set; }
        public string RegNo { get; set; }
        public string Model { get; set; }
        public string Chassis { get; set; }
        public string CarBrand { get; set; }
        public string CarModel { get; set; }
        public string CustomerName { get; set; }
        public DateTime? RegistrationDate { get; set; }
        public DateTime? LastServiceDate { get; set; }
        public DateTime? NextServiceDate { get; set; }
        public string LastSvcBranch { get; set; }
        public int LastSvcMilage { get; set; }
    }
}
