/*
 * Shows a filtered list of notices: the user picks a date range and a line, and each change runs
 * the view model's FilterChangedCommand with a freshly built filter. Line names come from the view
 * model as a dictionary, whose keys fill the picker and whose string arrays become the filter
 * value. Loading lines comes first; until a line is selected no filter exists and notice loads are
 * skipped.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.Models.Relator;
using ZALLAFEN.Intranet.App.BL.ViewModel.Relator;
using ZALLAFEN.Intranet.App.BL.Services;
using System.Collections.Generic;
using Plugin.Connectivity;

namespace ZALLAFEN.Intranet.App.Pages.Tablet
{
    public partial class TabletRelatorListPage : ContentPage
    {
        public RelatorListViewModel RelatorListViewModel
        {
            get { return (RelatorListViewModel)BindingContext; }
            set { BindingContext = value; }
        }

        private DateTime DesdeDate => DesdePicker.Date;
        private DateTime FinsDate => FinsPicker.Date;
        /// <summary>
        /// The selected picker text, or null while nothing is selected (index -1).
        /// </summary>
        private string Linia => LiniaPicker.SelectedIndex >= 0 ? LiniaPicker.Items[LiniaPicker.SelectedIndex] : null;
        private IDictionary<string, string[]> Linies { get; set; }

        /// <summary>
        /// The selected key is looked up in Linies, so the filter carries that key's string array
        /// rather than the name shown.
        /// </summary>
        private AvisosFilter Filter =>
            Linia == null || Linies == null
                ? null
                : new AvisosFilter
                {
                    Desde = DesdeDate,
                    Fins = FinsDate,
                    Linia = Linies[Linia]
                };

        void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            LoadAvisos();
        }

        private ServiceFactory ServiceFactory { get; set; }

        public TabletRelatorListPage()
        {
            ServiceFactory = new ServiceFactory();

            InitializeComponent();

            BindingContext = new RelatorListViewModel();

            // Defaults to the last 30 days; the change handlers are attached only after these
            // dates are set.
            DesdePicker.Date = DateTime.Now.AddDays(-30);
            FinsPicker.Date = DateTime.Now;

            DesdePicker.DateSelected += (sender, args) => LoadAvisos();
            FinsPicker.DateSelected += (sender, args) => LoadAvisos();
            LiniaPicker.SelectedIndexChanged += (sender, args) => LoadAvisos();

            // Refresh reloads the lines, which then reselects the first one.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => LoadLinies()));

			LoadLinies();
        }

		private void LoadAvisos()
		{
			// Skips the command while no filter can be built, for example before lines have
			// loaded.
			if(RelatorListViewModel != null && Filter != null)
				RelatorListViewModel.FilterChangedCommand.Execute(Filter);
		}

		private async void LoadLinies()
		{
			if (RelatorListViewModel == null)
				BindingContext = new RelatorListViewModel();

			if (CrossConnectivity.Current.IsConnected)
			{
                RelatorListViewModel.IsBusy = true;

				try
				{
					Linies = await RelatorListViewModel.GetLinies();

					if (Linies != null && Linies.Count() > 0)
					{
						UpdateLiniaPicker(Linies.Select(kv => kv.Key));
						// Selecting the first entry lets the SelectedIndexChanged handler load
						// notices for it.
						LiniaPicker.SelectedIndex = 0;
					}
				}
				catch (Exception e)
				{
					await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
				}

                // Reached after success and after the handled failure, so the busy flag is cleared
                // either way.
                RelatorListViewModel.IsBusy = false;
            }
			else
			{
				await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
		}

        private void UpdateLiniaPicker(IEnumerable<string> linies)
        {
            if(LiniaPicker.Items != null) LiniaPicker.Items.Clear();
            foreach (var linia in linies)
            {
                // Concatenating with "" turns a null key into an empty string.
                LiniaPicker.Items.Add("" + linia);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            RelatorListViewModel.OnBackCommand.Execute(null);
            // Returning true consumes the back press, leaving navigation to OnBackCommand.
            return true;
        }
    }
}
