
/*
 * Plain data holder for an id, a code and a name.
 */
namespace WELVONOR.Helpers
{
    public class AddressState
    {
        public int id { get; set; }
        public string code { get; set; }
        public string name { get; set; }

        public AddressState()
        {
        }
    }
}
