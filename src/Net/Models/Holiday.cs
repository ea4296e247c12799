namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A public holiday or outlet closure. State is "FEDERAL", a state name, or the outlet code when
    /// TYPE is "OUT". DateFrom is the day as date text.
    /// </summary>
    public class Holiday
    {
        public string State { get; set; }
        public string DateFrom { get; set; }
        public string TYPE { get; set; }
        public string NAME { get; set; }
    }
}
