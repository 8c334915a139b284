/*
 * Checks whether a string looks like a phone number; null or empty input returns false before the
 * pattern runs.
 */
using System.Text.RegularExpressions;

namespace ZALLAFEN.Intranet.App.Utils
{
    public class RegexUtility
    {
        public static bool IsPhoneNumber(string number)
        {
            if (string.IsNullOrEmpty(number)) return false;
            var match = Regex.Match(number, @"^([\+]?(?:00)?[0-9]{1,3}[\s.-]?[0-9]{1,12})([\s.-]?[0-9]{1,4}?)$");
            return match.Success;
        }
    }
}
