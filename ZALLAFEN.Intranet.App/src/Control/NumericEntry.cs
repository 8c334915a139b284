using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// An entry for numbers: it opens the numeric keyboard.
    /// </summary>
    public class NumericEntry : Entry
    {
        public NumericEntry()
        {
            Keyboard = Keyboard.Numeric;
        }
    }
}
