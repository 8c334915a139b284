/*
 * Fetches the available years through the view model when the device is online, fills the year
 * picker with them in ascending order, and passes the selected year to the view model's load
 * command when the button is clicked. The view model's busy and enabled flags are set around the
 * fetch, and the Refresh toolbar item reruns the same fetch.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.BL.Services;
using Plugin.Connectivity;
using System.Linq;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class HoresTreballadesPage : BaseContentPage<HoresTreballadesViewModel>
    {
        public int? Year
        {
            get
            {
                // Returns null when nothing is selected or the selected item is not a number, such
                // as the placeholder text shown when there are no years, which int.Parse rejects.
                try
                {
                    if (YearPicker.SelectedIndex >= 0)
                        return int.Parse(YearPicker.Items[YearPicker.SelectedIndex]);
                }
                catch { }
                return null;
            }
        }

        private ServiceFactory ServiceFactory { get; set; }

        public HoresTreballadesPage() : base(new HoresTreballadesViewModel())
        {
            ServiceFactory = new ServiceFactory();
            InitializeComponent();
            LoadYears();
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", delegate
            {
                LoadYears();
            }));
        }

        private async void LoadYears()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                ViewModel.IsBusy = true;
                try
                {
                    UpdateYearPicker(await ViewModel.GetYears());
                    // Selects the earliest year. With no years, the placeholder is item 0, so it
                    // is selected instead.
                    if (YearPicker.Items.Count() > 0)
                        YearPicker.SelectedIndex = 0;
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Reached after both success and the handled failure, so the busy flag is cleared
                // either way.
                ViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdateYearPicker(IEnumerable<int> years)
        {
            // Clearing first keeps repeated refreshes from appending duplicate years.
            if (YearPicker.Items != null)
                YearPicker.Items.Clear();
            if (years.Count() > 0)
            {
                foreach (var year in years.OrderBy(year => year))
                {
                    YearPicker.Items.Add(year.ToString());
                }
                YearPicker.IsEnabled = true;
                ViewModel.IsEnabled = true;
            }
            else
            {
                YearPicker.Items.Add("No hi ha anys per a seleccionar");
                YearPicker.IsEnabled = false;
                ViewModel.IsEnabled = false;
            }
        }

        protected void OnLoadButtonClicked(object sender, EventArgs args)
        {
            // Year may be null here, and it is passed to the command unchanged.
            ViewModel.OnLoadHoresTreballadesCommand.Execute(Year);
        }
    }
}
