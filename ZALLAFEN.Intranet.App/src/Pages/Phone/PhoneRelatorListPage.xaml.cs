/*
 * Shows a phone list page whose contents are filtered by a date range and a chosen entry from a
 * dictionary of lines. The constructor defaults the range to the last 30 days, fetches the
 * dictionary and hooks every picker so that any change rebuilds the filter and sends it to the
 * view model's FilterChangedCommand. The filter stays null, and nothing is sent, until the
 * dictionary has loaded and an entry is selected. The toolbar refresh item fetches the dictionary
 * again.
 */
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel.Relator;
using ZALLAFEN.Intranet.App.Models.Relator;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZALLAFEN.Intranet.App.Pages.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneRelatorListPage : ContentPage
    {
        
        /// <summary>
        /// The cast throws if BindingContext is set to an object of any other type.
        /// </summary>
        public RelatorListViewModel RelatorListViewModel
        {
            get
            {
                return (RelatorListViewModel)BindingContext;
            }
            set
            {
                BindingContext = value;
            }
        }

        private DateTime DesdeDate
        { get { return DesdePicker.Date; } }

        private DateTime FinsDate
        { get { return FinsPicker.Date; } }

        /// <summary>
        /// SelectedIndex is -1 when nothing is chosen, so this returns null before the picker is
        /// filled.
        /// </summary>
        private string Linia
        {
            get
            {
                if (LiniaPicker.SelectedIndex >= 0)
                {
                    return LiniaPicker.Items[LiniaPicker.SelectedIndex];
                }
                else
                {
                    return null;
                }
                    
            }
        }

        private IDictionary<string, string[]> Linies
        { get; set; }

        /// <summary>
        /// The lookup matches because picker entries are built from the keys of Linies.
        /// </summary>
        private AvisosFilter Filter
        {
            get
            {
                if (Linia != null && Linies != null)
                {
                    return new AvisosFilter()
                    {
                        Desde = this.DesdeDate,
                        Fins = this.FinsDate,
                        Linia = this.Linies[Linia]
                    };
                } else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reloads with the current filter; the call is skipped while the filter is null.
        /// </summary>
        void Handle_Toggled(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            LoadAvisos();
        }

        private ServiceFactory ServiceFactory { get; set; }

        public PhoneRelatorListPage()
        {
            this.ServiceFactory = new ServiceFactory();
            InitializeComponent();
            this.BindingContext = new RelatorListViewModel();

            // Set before the handlers are attached, so these defaults do not trigger a reload.
            DesdePicker.Date = DateTime.Now.AddDays(-30);
            FinsPicker.Date = DateTime.Now;

            DesdePicker.DateSelected += (object sender, DateChangedEventArgs args) => { LoadAvisos(); };
            FinsPicker.DateSelected += (object sender, DateChangedEventArgs args) => { LoadAvisos(); };
            LiniaPicker.SelectedIndexChanged += (object sender, System.EventArgs args) =>
            {
                LoadAvisos();
            };

            this.ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () => { LoadLinies(); }, ToolbarItemOrder.Default, 0));

            // This runs as async void, so the constructor returns before the data arrives and any
            // exception it leaves unhandled is not caught here.
            LoadLinies();
        }

        private void LoadAvisos()
        {
            if (this.RelatorListViewModel != null && this.Filter != null)
            {
                this.RelatorListViewModel.FilterChangedCommand.Execute(this.Filter);
            }
        }

        private async void LoadLinies()
        {
            // Replaces the view model if BindingContext has been cleared, so the calls below have
            // an object to use.
            if (RelatorListViewModel == null) {
                this.BindingContext = new RelatorListViewModel();
            }
            if (CrossConnectivity.Current.IsConnected) {
                try {
                    RelatorListViewModel.IsBusy = true;
                    this.Linies = await RelatorListViewModel.GetLinies();
                    // IsBusy is reset here and in the catch block, so the busy state ends whether
                    // or not the fetch fails.
                    RelatorListViewModel.IsBusy = false;
                    if (this.Linies != null && this.Linies.Count() > 0)
                    {
                        UpdateLiniaPicker(this.Linies.Select(kv => kv.Key));
                        // Selecting the first entry raises SelectedIndexChanged, which performs
                        // the first load of the list.
                        this.LiniaPicker.SelectedIndex = 0;
                    }
                } catch (Exception) {
                    RelatorListViewModel.IsBusy = false;
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            } else {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdateLiniaPicker(IEnumerable<string> linies)
        {
            if (this.LiniaPicker.Items != null)
            {
                // Clears the old entries so that a refresh does not add duplicates.
                this.LiniaPicker.Items.Clear();
            }

            foreach (var linia in linies)
            {
                this.LiniaPicker.Items.Add($"{linia}");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            RelatorListViewModel.OnBackCommand.Execute(null);
            // Returning true cancels the default back navigation and leaves it to the view model's
            // OnBackCommand.
            return true;
        }
    }
}
