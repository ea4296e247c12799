namespace WELVONOR.Net.Models
{
    /// <summary>
    /// A service package and the hours it takes.
    /// </summary>
    public class ServicePackage
    {
        public string PkgCode { get; set; }
        public string PkgName { get; set; }
        public double Hours { get; set; }
    }
}
