using System;

namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A demonstration car at an outlet (OUTLET = Outlet.OutletCode), available for test drives
    /// while its road tax is valid.
    /// </summary>
    public class TdModel
    {
        public string MODEL { get; set; }
        public string OUTLET { get; set; }
        public DateTime ROADTAXEXPIRYDATE { get; set; }
        public bool Deleted { get; set; }
    }
}
