/*
 * Holds one dealer-outlet row that SoldaTixDataManager downloads and stores whole in the local
 * Outlet table, with no parsing, so callers must read the flags, hours and coordinates themselves.
 */
namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A dealer outlet (sales, service, parts, body and paint) with its address, hours and map
    /// position. Flags and opening days are "Y"/"N"; coordinates are text.
    /// </summary>
    public class Outlet
    {
        /// <summary>
        /// TdModel.OUTLET refers to this code; with no PrimaryKey attribute on any property,
        /// repeated codes are stored as they arrive.
        /// </summary>
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
        public string OutletType { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// Rows are stored as downloaded, so rows marked deleted still reach the local table.
        /// </summary>
        public bool Deleted { get; set; }
        public string X70 { get; set; }
        public string SalesProvided { get; set; }
        public string ServiceProvided { get; set; }
        public string BNPProvided { get; set; }
        public string PartsProvided { get; set; }
        /// <summary>
        /// These must be parsed to numbers before the map can use them.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Tel_Number { get; set; }
        /// <summary>"HH:mm"</summary>
        public string OpenHourFrom { get; set; }
        public string OpenHourTo { get; set; }
        /// <summary>
        /// One flag per weekday, from Sunday to Saturday.
        /// </summary>
        public string OpenSun { get; set; }
        public string OpenMon { get; set; }
        public string OpenTue { get; set; }
        public string OpenWed { get; set; }
        public string OpenThu { get; set; }
        public string OpenFri { get; set; }
        public string OpenSat { get; set; }
    }
}
