/*
 * Builds a page backed by a new CercarCursosViewModel, with a toolbar Refresh button that re-runs
 * the view model's LoadCommand.
 */
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    public partial class CercarCursosPage: BaseContentPage<CercarCursosViewModel>
    {
        public CercarCursosPage():base(new CercarCursosViewModel())
        {
            InitializeComponent();
            // Each tap executes LoadCommand with a null parameter.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => { ViewModel.LoadCommand.Execute(null); }));

        }
    }
}
