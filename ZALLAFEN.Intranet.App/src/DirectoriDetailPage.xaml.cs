/*
 * Shows one directory item's details: the constructor binds a view model built from that item, and
 * refresh, hardware back and appearance each run a command on it.
 */
using Plugin.Connectivity;
using ZALLAFEN.Intranet.App.ViewModels;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
	public partial class DirectoriDetailPage : ContentPage
	{
		public DirectoriDetailViewModel DirectoriDetailViewModel
		{
			// The cast throws if BindingContext is replaced by another type; a null context yields
			// null.
			get { return (DirectoriDetailViewModel)BindingContext; }
		}

		public DirectoriDetailPage(DirectoriItemViewModel directoriItem)
		{
			InitializeComponent();

			BindingContext = new DirectoriDetailViewModel(directoriItem);

			// Add reload toolbar
			ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
			{
				DirectoriDetailViewModel.ReloadCommand.Execute(null);
			}, priority: 0));
		}

		protected override bool OnBackButtonPressed()
		{
			DirectoriDetailViewModel.OnBackCommand.Execute(null);

			// Returning true cancels the default back navigation, leaving it to OnBackCommand.
			return true;
		}

        protected override void OnAppearing()
        {
			// create stats when view is loaded
            if (DirectoriDetailViewModel != null)
            {
                DirectoriDetailViewModel.OnTrackPageCommand.Execute(null);
            }
        }

        
	}
}
