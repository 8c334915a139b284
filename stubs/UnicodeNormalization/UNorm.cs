// Stands in for the UnicodeNormalization package (not served): hands on to string.Normalize.
using System.Text;

namespace UnicodeNormalization
{
    public static class UNorm
    {
        public static string Normalize(string input, NormalizationForm form) => input.Normalize(form);
    }
}
