namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A prayer-time zone: state (Negeri), zone name (Zon) and zone code (KodZon).
    /// </summary>
    public class ZonSolat
    {
        public string Negeri { get; set; }
        public string Zon { get; set; }
        public string KodZon { get; set; }
    }
}
