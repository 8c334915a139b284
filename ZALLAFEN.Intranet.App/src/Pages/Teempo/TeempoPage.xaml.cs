/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages.Teempo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeempoPage
    {
        public TeempoPage()
        {
            // Builds the XAML-declared UI; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
