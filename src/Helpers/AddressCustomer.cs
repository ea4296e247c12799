/*
 * Plain data holder pairing a numeric id with a name.
 */
namespace WELVONOR.Helpers
{
    public class AddressCustomer
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
