/*
 * Builds its PractiquesViewModel from the SeguimentPractiquesFilter passed in, then adds two
 * toolbar buttons that run the view model's commands.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PractiquesPage:BaseContentPage<PractiquesViewModel>
    {
        public PractiquesPage(BL.Model.SeguimentPractiquesFilter filter):base(new PractiquesViewModel(filter))
        {
            InitializeComponent();

            // Each tap runs LoadCommand with a null parameter, so refreshing uses the same command
            // the view model exposes for loading.
            this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => { ViewModel.LoadCommand.Execute(null); }));
            // The way to the form that plans a new practice of the course.
            this.ToolbarItems.Add(new ToolbarItem(Constants.NovaPractica, "ic_plus.png", () => { ViewModel.NovaPracticaCommand.Execute(null); }));
        }
    }
}
