/*
 * Holds one process-wide, mutable email string that stays empty until some code assigns it.
 */
namespace WELVONOR.Helpers
{
    public class Constants
    {
        public static string email = string.Empty;        
    }
}
