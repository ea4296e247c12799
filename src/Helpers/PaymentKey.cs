/*
 * Groups payment settings: an account number, a hash key, and request and response URLs.
 */
namespace WELVONOR.Helpers
{
    public class PaymentKey
    {
        public string AccountNumber { get; set; }
        public string HashKey { get; set; }
        public string RequestURL { get; set; }
        public string ResponseURL { get; set; }
    }
}
