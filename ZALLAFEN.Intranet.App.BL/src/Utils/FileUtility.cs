/*
 * Returns the lower-cased text after the last dot: "a.b.PDF" gives "pdf", and a name without a dot
 * comes back whole, lower-cased.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Utils
{
    public class FileUtility
    {
        public static string GetExtension(string filename)
        {
            var nameSplitted = filename.Split('.');

            return nameSplitted[nameSplitted.Length - 1].ToLower();
        }
    }
}
