namespace WELVONOR.Net.Models
{
    /// <summary>
    /// The day's prayer times of one zone (Zone = ZonSolat.KodZon), as shown.
    /// </summary>
    public class WaktuSolat
    {
        public string Zone { get; set; }
        public string Imsak { get; set; }
        public string Subuh { get; set; }
        public string Syuruk { get; set; }
        public string Zohor { get; set; }
        public string Asar { get; set; }
        public string Maghrib { get; set; }
        public string Isyak { get; set; }
    }
}
