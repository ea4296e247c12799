namespace WELVONOR.Helpers
{
    /// <summary>
    /// One free service-bay slot from the service-slot reply; names as in its JSON.
    /// </summary>
    public class ServiceSlot
    {
        public string bayNumber { get; set; }
        public string sa { get; set; }
        /// <summary>"HH:mm:ss"</summary>
        public string from { get; set; }
        /// <summary>"HH:mm:ss"</summary>
        public string to { get; set; }
    }
}
