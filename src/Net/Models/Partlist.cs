namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A part of the parts catalogue; PPrtNo also names its picture.
    /// </summary>
    public class Partlist
    {
        public string PPrtNo { get; set; }
        public string PPrtNm { get; set; }
        public string PModel { get; set; }
        public decimal? PPrice { get; set; }
    }
}
