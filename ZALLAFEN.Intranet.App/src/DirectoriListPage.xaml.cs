/*
 * Loads the directory list from a remote manager, wraps each entry in an item view model with a
 * colour derived from its code, and binds the result as the page's view model. Loading runs when
 * the page is built and again from the Refresh toolbar item, replacing the binding context each
 * time it succeeds. Paging, search text, tracking and back handling are handed to that view model,
 * and a tapped item opens its detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.ViewModels;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Services;
using Plugin.Connectivity;

using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
	public partial class DirectoriListPage : ContentPage
	{
		public DirectoriViewModel DirectoriViewModel
		{
			get { return (DirectoriViewModel) BindingContext; }
			set { BindingContext = value; }
		}

		public GenericMasterDetailPage MainPage 
		{
		    get { return (GenericMasterDetailPage)Application.Current.MainPage; }
		}

		public DirectoriManager DirectoriManager {
			get {
				// A new manager is built on every read of this property, so no client state
				// carries over between loads.
				return new DirectoriManager ("https://api.intranet.example:8443");
			}
		}

		public DirectoriListPage ()
		{
			InitializeComponent ();
			InitListView ();
			ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", async () => 
			{	
				// Refresh reloads the whole list, because the search argument is never passed to
				// GetList.
				await InitItemSource(null);
			}, ToolbarItemOrder.Default, 0));

			DirectoriListView.ItemAppearing += (object sender, ItemVisibilityEventArgs e) => 
			{
			    // Every item that scrolls into view goes to the load-more command, which decides
			    // whether more entries are needed.
			    DirectoriViewModel.LoadMoreCommand.Execute(e.Item);
			};
		}

		void OnSearchButtonClicked(object sender, EventArgs args)
		{
			if (DirectoriViewModel != null) {
			    // Before the first successful load there is no view model, so the click has no
			    // effect.
			    DirectoriViewModel.Search = SearchEntry.Text;
			}
		}

		// #region ListView
		private async void InitListView() 
		{
			await InitItemSource(null);
		}

		private async Task InitItemSource(string search = null) 
		{
			if (CrossConnectivity.Current.IsConnected) {
				overlay.IsVisible = true;

				try {
					List<DirectoryEntrySummary> directoryEntries = await DirectoriManager.GetList();

					// A null result leaves any earlier view model and list in place.
					if(directoryEntries != null) {
						DirectoriViewModel = CreateViewModel (directoryEntries);

						// Removing the handler before adding it keeps repeated loads from
						// attaching it twice and opening two detail pages for one tap.
						DirectoriListView.ItemSelected -= OnDirectoriItemSelected;
						DirectoriListView.ItemSelected += OnDirectoriItemSelected;
					}
				}catch (ExceptionUnauthorized) {
					new ServiceFactory().NavigationService.SignOut();
				} catch (Exception) {
					await new ServiceFactory().DialogService.DisplayAlert ("Notificació", "No s'ha pogut recuperar les dades");
				}

				// Reached after success and after both caught failures, so the loading overlay
				// never stays on.
				overlay.IsVisible = false;
			} else {
				await new ServiceFactory().DialogService.DisplayAlert ("Notificació", "Dispositiu sense connexió a internet");
			}
		}

		void OnDirectoriItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection below raises this event again with null, which this check
			// skips, and lets the same entry be tapped again.
			if (e.SelectedItem != null) {
				MainPage.NavigateTo(new DirectoriDetailPage((DirectoriItemViewModel) e.SelectedItem));
				((ListView)sender).SelectedItem = null;
			}
		}

		private DirectoriViewModel CreateViewModel(IEnumerable<DirectoryEntrySummary> directoryEntries) {
			// FromCode gives each entry a colour from its code, using one factory for the whole
			// list.
			ColorFactory colorfactory = new ColorFactory ();

			return new DirectoriViewModel (
				directoryEntries.Select(
					entry => 
					new DirectoriItemViewModel {
						Code = entry.Code,
						Usuari = entry.Usuari, 
						CognomsINom = entry.CognomsINom,
						Departament = entry.Departament,
						Mail = entry.Mail,
						HasPicture = entry.HasPicture,
						Color = colorfactory.FromCode(entry.Code),
						Telefon = entry.Telefon,
						TelefonExtensio = entry.TelefonExtensio
					}
				)
			);
		}
		// #endregion ListView

		protected override void OnAppearing() {
			// The first appearance usually comes before the load finishes, so tracking then starts
			// only from later appearances.
			if (DirectoriViewModel != null) {
				DirectoriViewModel.OnTrackPageCommand.Execute (null);
			}
		}

		protected override bool OnBackButtonPressed ()
		{
			if (DirectoriViewModel != null) {
				DirectoriViewModel.OnBackCommand.Execute (null);
			} else {
				new ServiceFactory().NavigationService.NavigateToMainPage ("Notícies");
			}
			// Returning true stops the platform's default back navigation; the view model's back
			// command decides what happens, and with no view model yet (offline, or a failed first
			// load) the news opens, as that command would.
			return true;
		}
	}
}
