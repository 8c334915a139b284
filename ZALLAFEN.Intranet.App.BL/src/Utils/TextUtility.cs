/*
 * Display text helpers: length capping, diacritic stripping by Unicode normalization, and
 * culture-independent day/month/year dates.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnicodeNormalization;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public static class TextUtility
    {
        private const int MAX_LENGTH = 30;

        /// <summary>
        /// Over 30 characters, keeps the first 30 plus "...", so 40 characters become 33.
        /// </summary>
        public static string Ellipsize(string input)
        {
            if (input.Length > MAX_LENGTH)
            {
                return string.Format("{0}...", input.Substring(0, MAX_LENGTH));
            }
            return input;
        }

        /// <summary>
        /// FormD splits "à" into "a" plus a combining mark, the filter drops the mark, and FormC
        /// recomposes the rest.
        /// </summary>
        public static string RemoveAccents(this string input)
        {
            return UNorm.Normalize(new string(UNorm.Normalize(input, NormalizationForm.FormD)
                                  .ToCharArray()
                                  .Where(c => CharUnicodeInfo
                                  .GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                                  .ToArray()), NormalizationForm.FormC);
        }

        /// <summary>
        /// Pads day and month to two digits but not the year: day 5, month 3 give "05/03/".
        /// </summary>
        public static string DateToString(DateTime date)
        {
            return (date.Day > 9 ? date.Day.ToString() : "0" + date.Day.ToString()) + "/" +
                            (date.Month > 9 ? date.Month.ToString() : "0" + date.Month.ToString()) + "/" + date.Year.ToString();
        }
    }
}
