using System.Globalization;

namespace ZALLAFEN.Intranet.App.Utils
{
    public class FormatUtility
    {
        /// <summary>
        /// Returns a NumberFormatInfo object with a decimal separator of ",".
        /// </summary>
        public static NumberFormatInfo NumberFormatInfo
        {
            // A new instance is built on every read, so a caller may change it without affecting
            // others. Apart from the decimal separator, every setting keeps its invariant default.
            get
            {
                return new NumberFormatInfo()
                {
                    NumberDecimalSeparator = ",",
                };
            }
        }
    }
}
