/*
 * Lets the user pick a year from a picker and passes the chosen year to the page's view model.
 * Load creates the view model on its first call, checks connectivity, fetches the years, fills the
 * picker newest first and selects the first entry, which fires the selection handler. The
 * constructor and the Refresh toolbar item both call Load, and failures are shown as alerts.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Plugin.Connectivity;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.ViewModels;
using ZALLAFEN.Intranet.App.BL.Services;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class NominesPage : ContentPage
    {
        /// <summary>
        /// Null until Load assigns a NominesViewModel, which is why the other handlers use the
        /// null-conditional operator.
        /// </summary>
        public NominesViewModel NominesViewModel => (NominesViewModel)BindingContext;

        private ServiceFactory ServiceFactory { get; set; }

        public NominesPage()
        {
            ServiceFactory = new ServiceFactory();

            this.InitializeComponent();

            YearPicker.SelectedIndexChanged += (sender, args) =>
            {
                var picker = sender as Picker;
                // Index -1 means nothing is selected, so no year is sent.
                if (picker.SelectedIndex != -1)
                {
                    // Items hold year strings written by UpdatePicker, so "2023" parses back to
                    // 2023.
                    var selected = int.Parse(picker.Items[picker.SelectedIndex]);
                    NominesViewModel?.YearSelectedCommand.Execute(selected);
                }

            };
            // Load runs after the SelectedIndexChanged handler is attached, so setting
            // SelectedIndex inside Load reaches the view model even when the years come back
            // before the constructor returns.
            Load();

            this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => 
            {
                Load();
            }));
        }

        /// <summary>
        /// Because it is async void, callers go on without waiting for the years to arrive.
        /// </summary>
        private async void Load()
        {
            if (NominesViewModel == null)
                this.BindingContext = new NominesViewModel();


            if (CrossConnectivity.Current.IsConnected)
            {
                NominesViewModel.IsBusy = true;
                try
                {
                    var years = await NominesViewModel.GetAnys();
                    if (years != null && years.Count() > 0)
                    {
                        UpdatePicker(years);
                        // After the descending sort, index 0 is the latest year, and the index
                        // change runs YearSelectedCommand through the handler.
                        YearPicker.SelectedIndex = 0;
                    }
                    
                }
                catch (System.Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Reached after both success and a caught failure, so the busy flag is cleared.
                NominesViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdatePicker(IEnumerable<int> anys)
        {
            if (YearPicker.Items != null)
                YearPicker.Items.Clear();

            // Sorted descending, so {2021, 2023} lists "2023" first.
            foreach (var any in anys.OrderByDescending(any=>any))
            {
                 YearPicker.Items.Add(any.ToString());
            }
        }

        protected override void OnAppearing()
        {

            NominesViewModel?.OnTrackPageCommand.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            NominesViewModel.OnBackCommand.Execute(null);
            // Returning true stops the default back navigation and leaves it to OnBackCommand.
            return true;
        }

    }
}
