/*
 * A tabbed page whose content comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CursosTabbedPage : TabbedPage
    {
        public CursosTabbedPage()
        {
            // Loads the XAML; elements named there can be used only after this call.
            InitializeComponent();
        }
    }
}
