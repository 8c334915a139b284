/*
 * Builds a view model from a procedure type's fields, reloads it from a toolbar button and passes
 * every web view navigation URL to the view model.
 */
using ZALLAFEN.Intranet.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.BL;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitInfoPage : BaseContentPage<TramitInfoViewModel>
    {        
        public TramitInfoPage(TipusTramitWithDescription tipus)
            : base(new TramitInfoViewModel(
                tipus.TipusTramit,
                tipus.Description,
                tipus.Subtipusconciliacio,
                tipus.IdTramit ))
        {
            InitializeComponent();

            // The button runs the view model's load command with no parameter.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png",
                 ()=> { ViewModel.LoadCommand.Execute(null); }, ToolbarItemOrder.Default, 0
            ));

            webView.Navigating += OnNavigating;
            
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // On Android the web view's own navigation is cancelled, while other platforms let it
            // continue, and the URL reaches the command below either way.
            e.Cancel = Device.RuntimePlatform == Device.Android;

            ViewModel.NavigatingCommand.Execute(e.Url);

        }
    }
}
