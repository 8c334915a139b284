/*
 * Content page carrying a start and an end colour as plain properties.
 */
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public class GradientContentPage : ContentPage
    {
        public Color EndColor { get; set; }
        public Color StartColor { get; set; }
    }
}
