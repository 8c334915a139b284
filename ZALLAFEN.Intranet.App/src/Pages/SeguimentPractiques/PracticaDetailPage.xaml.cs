/*
 * Shows a detail page whose view model is built from the given filter, and adds a Refresh toolbar
 * button that runs the view model's InitCommand again.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;
using ZALLAFEN.Intranet.App.Pages.SeguimentPractiques;
using ZALLAFEN.Intranet.App.BL.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PracticaDetailPage : BaseContentPage<PracticaDetailViewModel>
    {
        public PracticaDetailPage(SeguimentPractiquesFilter filter) : base(new PracticaDetailViewModel(filter))
        {
            InitializeComponent();
            // The toolbar action calls InitCommand with a null parameter.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
                    {
                        this.ViewModel.InitCommand.Execute(null);
                    }));
        }
    }
}
