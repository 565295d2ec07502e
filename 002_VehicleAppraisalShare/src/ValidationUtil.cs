/*
 * Checks whether text looks like an email address or holds only digits and spaces. Both checks
 * return false for null or empty input, and they ignore whitespace at either end.
 */
using System.Text.RegularExpressions;

namespace VehicleAppraisal.Share
{
    public static class ValidationUtil
    {
        static readonly Regex EmailAddressRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        static readonly Regex NumberRegex = new Regex(@"^[0-9 ]+$");

        public static bool IsEmailAddress(string text)
        {
            return !string.IsNullOrEmpty(text) && EmailAddressRegex.IsMatch(text.Trim());
        }

        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && NumberRegex.IsMatch(text.Trim());
        }
    }
}
