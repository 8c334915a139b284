/*
 * Xamarin.Forms list page that creates a TramitsPendentsViewModel as its binding context and
 * forwards user actions to it. List selection, the Refresh toolbar item, the back button and page
 * appearance each execute a command on that view model, which holds the navigation and loading
 * work.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Utils;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class TramitsPendentsPage : ContentPage
	{
        /// <summary>
        /// Re-read from BindingContext on every access, so each handler reaches whatever model is
        /// currently bound.
        /// </summary>
        public TramitsPendentsViewModel TramitsPendentsViewModel => CastUtility.SafeCast<TramitsPendentsViewModel>(BindingContext);

        public TramitsPendentsPage()
		{
			InitializeComponent();

		    BindingContext = new TramitsPendentsViewModel();

		    TramitsListView.ItemSelected += (sender, e) =>
		    {
                // ItemSelected also fires with a null item when the selection is cleared, which
                // must not run the command.
                if (e.SelectedItem != null)
                    TramitsPendentsViewModel.SelectedCommand.Execute(e.SelectedItem);
            };

            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                TramitsPendentsViewModel.ReloadCommand.Execute(null);
            }));

        }

        protected override bool OnBackButtonPressed()
        {
            TramitsPendentsViewModel.BackCommand.Execute(null);
            // Returning true marks the back press as handled, so the default pop does not run and
            // BackCommand controls navigation.
            return true;
        }

        protected override void OnAppearing()
        {
            if (TramitsPendentsViewModel != null)
                TramitsPendentsViewModel.OnTrackPageCommand.Execute(null);
        }
    }
}
