/*
 * Label subclass whose only addition is a plain, settable LineSpacing number.
 */
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public class LineSpacingLabel : Label
    {
        public double LineSpacing { get; set; }
    }
}
