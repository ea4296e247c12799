namespace WELVONOR.Helpers
{
    /// <summary>
    /// A country of the shop's address form, as in the "Table" rows of CustAddress/AddressCountry.
    /// </summary>
    public class AddressCountry
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
