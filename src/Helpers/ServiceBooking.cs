using System;

namespace WELVONOR.Helpers
{
    /// <summary>
    /// The booking form of the older service flow, passed from step to step as a serializable
    /// argument ("Appointment") and posted at the end.
    /// </summary>
    public class ServiceBooking : Java.Lang.Object, Java.IO.ISerializable
    {
        /// <summary>Outlet code.</summary>
        public string Outlet { get; set; }
        public string Model { get; set; }
        /// <summary>Package name.</summary>
        public string ServicePackage { get; set; }
        public DateTime BookingDate { get; set; }
        public string RegNo { get; set; }
        public string Mileage { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNo { get; set; }
    }
}
