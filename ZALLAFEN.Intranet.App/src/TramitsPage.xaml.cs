/*
 * Creates its own TramitsViewModel as binding context and routes page events to its commands: the
 * toolbar Refresh item runs ReloadCommand, appearing runs OnTrackPageCommand and the back button
 * runs OnBackCommand.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public partial class TramitsPage : ContentPage
    {
        public TramitsViewModel TramitsViewModel => CastUtility.SafeCast<TramitsViewModel>(BindingContext);

        public TramitsPage()
        {
            InitializeComponent();
            BindingContext = new TramitsViewModel();

            ToolbarItems.Add(
                new ToolbarItem("Refresh", "ic_refresh.png", () => { TramitsViewModel.ReloadCommand.Execute(null); }));
        }

		protected override void OnAppearing()
		{
            if (TramitsViewModel != null)
            {
			    TramitsViewModel.OnTrackPageCommand.Execute(null);
            }
		}

        protected override bool OnBackButtonPressed()
        {
            TramitsViewModel.OnBackCommand.Execute(null);
            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // pop and navigation is left to OnBackCommand.
            return true;
        }
    }
}
