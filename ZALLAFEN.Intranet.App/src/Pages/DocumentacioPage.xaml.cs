/*
 * Shows a page backed by a new DocumentacioListViewModel, handed to the base page class, and adds
 * a toolbar button that runs the view model's ReloadCommand when tapped.
 */
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel;



namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class DocumentacioPage : BaseContentPage<DocumentacioListViewModel>
    {
        public DocumentacioPage()
            : base(new DocumentacioListViewModel())
        {
            InitializeComponent();

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                // The command gets a null parameter.
                ViewModel.ReloadCommand.Execute(null);
            }));
        }
    }
}
