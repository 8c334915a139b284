/*
 * Shows a list of notices bound to a list view model created in the constructor, and passes user
 * actions (item selection, the toolbar refresh, a context delete, the back button and page
 * appearance) to commands on that view model. The property reads and writes BindingContext, so
 * replacing the context changes which model gets those commands.
 */
using System;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel.Avisos;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class AvisosPage : ContentPage
	{
        public AvisosListViewModel AvisosListViewModel
        {
            get { return (AvisosListViewModel)BindingContext; }
            set { this.BindingContext = value; }
        }
        // Constructors
		public AvisosPage()
		{
			InitializeComponent();
            BindingContext = new AvisosListViewModel();
            AvisosListView.ItemSelected += (sender, e) =>
            {
                // Clearing SelectedItem below fires ItemSelected again with null. This check skips
                // that second event, and the clearing lets the same row be tapped again.
                if (e.SelectedItem != null)
                {
                    AvisosListViewModel.SelectedCommand.Execute(e.SelectedItem);
                    ((ListView)sender).SelectedItem = null;
                }
            };
            // REFRESH BUTTON
            // le damos funcionalidad al boton refresh
            ToolbarItems.Add(new ToolbarItem(
                "Refresh", // el nombre del botton
                "ic_refresh.png", // para diferenciar entre diferentes IOS y Android
                () => // llamada lamda
                {
                    AvisosListViewModel.ReloadCommand.Execute(null);
                },
                ToolbarItemOrder.Default, 0 ));
        }
        public void OnDelete(object sender, EventArgs e)
        {
            // The menu item's CommandParameter must hold an AvisosItemViewModel, or this cast
            // throws.
            var avisosItemViewModel =
                (AvisosItemViewModel)((MenuItem)sender).CommandParameter;
            AvisosListViewModel.DeleteCommand.Execute(avisosItemViewModel);
        }
        protected override bool OnBackButtonPressed()
        {
            AvisosListViewModel.OnBackCommand.Execute(null);
            // Returning true cancels the default back navigation, so only the command decides what
            // happens.
            return true;
        }
        protected override void OnAppearing()
        {
            if (this.AvisosListViewModel != null)
            {
                AvisosListViewModel.OnTrackPageCommand.Execute(null);
            }
        }
	}
}
