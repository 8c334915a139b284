/*
 * Xamarin.Forms page that creates its own historic-tramits view model and forwards list selection,
 * the Refresh toolbar item, the back button and each appearance to that view model's commands.
 */
using Xamarin.Forms;

using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitsHistoricPage : ContentPage
    {
        public TramitsHistoricViewModel TramitsHistoricViewModel => CastUtility.SafeCast<TramitsHistoricViewModel>(BindingContext);

        public TramitsHistoricPage()
        {
            InitializeComponent();
            BindingContext = new TramitsHistoricViewModel();
            TramitsListView.ItemSelected += (sender, e) =>
            {
                // Selection events with no item are ignored, so clearing the selection does not
                // run SelectedCommand.
                if (e.SelectedItem != null) this.TramitsHistoricViewModel.SelectedCommand.Execute(e.SelectedItem);
            };

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => this.TramitsHistoricViewModel.ReloadCommand.Execute(null), ToolbarItemOrder.Default, 0));
        }

        protected override bool OnBackButtonPressed()
        {
            this.TramitsHistoricViewModel.BackCommand.Execute(null);
            // Returning true marks the back press as handled, so BackCommand alone decides
            // navigation.
            return true;
        }

        protected override void OnAppearing()
        {
            if (this.TramitsHistoricViewModel != null)
            {
                this.TramitsHistoricViewModel.OnTrackPageCommand.Execute(null);
            }
        }
    }
}
