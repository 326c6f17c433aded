using System.Text.RegularExpressions;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Patterns that the forms check names, e-mail addresses, user names and device addresses with.
    /// </summary>
    public static class RegularExpressions
    {
        /// An IPv4 address or a DNS host name.
        public const string IpAddressOrDns =
            @"^(((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)|([A-Za-z0-9]([A-Za-z0-9\-]{0,61}[A-Za-z0-9])?)(\.[A-Za-z0-9]([A-Za-z0-9\-]{0,61}[A-Za-z0-9])?)*)$";

        private const string PersonName = @"^[\p{L}\p{M}][\p{L}\p{M}' \.\-]*$";
        private const string EmailAddress = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
        private const string Username = @"^[A-Za-z0-9_\.\-@]+$";

        public static bool IsValidPersonName(string name)
        {
            return Regex.IsMatch(name.Trim(), PersonName);
        }

        public static bool IsValidEmailAddress(string address)
        {
            return Regex.IsMatch(address.Trim(), EmailAddress);
        }

        public static bool IsValidUsername(string username)
        {
            return Regex.IsMatch(username, Username);
        }
    }
}
