/*
 * Builds its view model from the given SeguimentPractiquesFilter and adds a primary toolbar
 * Refresh button that runs that view model's InitCommand again.
 */
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluaPracticaPage : BaseContentPage<EvaluaPracticaViewModel>
    {
        /// <summary>
        /// The filter is only passed to the new view model, which the base page keeps as ViewModel.
        /// </summary>
        public EvaluaPracticaPage(SeguimentPractiquesFilter filter)
            : base(new EvaluaPracticaViewModel(filter))
        {
            InitializeComponent();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                // Runs with a null parameter.
                ViewModel.InitCommand.Execute(null);

            }, ToolbarItemOrder.Primary, 0));
        }
    }
}
