using System.Text.RegularExpressions;

namespace WELVONOR.Data
{
    public static class Validation
    {
        /// <summary>True for one "@" with a name before it and a dotted domain after it.</summary>
        public static bool isValidEmail(string email)
        {
            return email != null && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
