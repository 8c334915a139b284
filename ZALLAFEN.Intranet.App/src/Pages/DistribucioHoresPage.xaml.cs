/*
 * Xamarin.Forms page where the user picks a year and a month and asks the view model for that
 * period's PDF. The constructor builds the XAML controls and then starts Load. Load checks
 * connectivity, fetches the years, fills YearPicker and selects the first one. When a year is
 * selected, OnSelectedYearChanged fetches that year's months into MonthPicker. OnButtonClicked
 * reads both pickers and starts the download. Failures go to debug output and are shown to the
 * user as an alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.ViewModels;
using ZALLAFEN.Intranet.App.BL.Services;
using Plugin.Connectivity;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DistribucioHoresPage : ContentPage
    {
        public DistribucioHoresViewModel DistribucioHoresViewModel
        {
            get
            {
                // Returns null until a binding context is set, which Load relies on. A context of
                // any other type makes this cast throw.
                return (DistribucioHoresViewModel)BindingContext;
            }
        }

        private ServiceFactory ServiceFactory { get; set; }

        public DistribucioHoresPage()
        {
            ServiceFactory = new ServiceFactory();

            InitializeComponent();

            // Load is async void, so the constructor returns before the data arrives. It must
            // follow InitializeComponent because it uses YearPicker.
            Load();
        }

        public async void OnSelectedYearChanged(object sender, EventArgs e)
        {
            if (YearPicker.SelectedItem != null && YearPicker.SelectedItem.ToString() != "")
            {
                try
                {
                    // The picker holds years as text written by UpdatePicker, so int.Parse turns
                    // that text back into the year number.
                    var mesos = (await DistribucioHoresViewModel.GetMesos(int.Parse(YearPicker.SelectedItem.ToString()))).ToList();
                    
                    UpdateMes(mesos);

                    // Selects the first month in the descending order UpdateMes produced.
                    MonthPicker.SelectedIndex = 0;
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            }
        }

        private async void Load()
        {
            // A view model set elsewhere, for example in XAML, is kept rather than replaced.
            if (DistribucioHoresViewModel == null)
            {
                BindingContext = new DistribucioHoresViewModel();
            }

            if (CrossConnectivity.Current.IsConnected)
            {
                DistribucioHoresViewModel.IsBusy = true;

                try
                {
                    var anys = await DistribucioHoresViewModel.GetAnys();

                    if (anys != null && anys.Count() > 0)
                    {
                        UpdatePicker(anys);

                        // Years are sorted newest first, so index 0 is the most recent year.
                        YearPicker.SelectedIndex = 0;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex);
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Reached after both success and a caught exception, so the busy flag is cleared
                // in either case.
                DistribucioHoresViewModel.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        private void UpdatePicker(IEnumerable<int> anys)
        {
            if (YearPicker.Items != null)
            {
                YearPicker.Items.Clear();
            }

            // Years are stored as strings in descending numeric order, e.g. {2019, 2021, 2020}
            // becomes "2021", "2020", "2019".
            foreach (var any in anys.OrderByDescending(any => any))
            {
                YearPicker.Items.Add(any.ToString());
            }
        }

        private void UpdateMes(IEnumerable<string> mesos)
        {
            if (MonthPicker.Items != null)
            {
                MonthPicker.Items.Clear();
            }

            // Sorting compares strings, not calendar position, so "9" comes before "10" in
            // descending order.
            foreach (var mes in mesos.OrderByDescending(mes => mes))
            {
                MonthPicker.Items.Add(mes.ToString());
            }
        }

        public async void OnButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (YearPicker.SelectedItem != null && YearPicker.SelectedItem.ToString() != "")
                {
                    if (MonthPicker.SelectedItem != null && MonthPicker.SelectedItem.ToString() != "")
                    {
                        // The year is parsed back from the picker text, and the month is passed as
                        // the same text the picker shows.
                        DistribucioHoresViewModel.DownloadPdF(int.Parse(YearPicker.SelectedItem.ToString()), MonthPicker.SelectedItem.ToString());
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "Ha de seleccionar un any i un mes per tal de descarregar el document.");
                    }
                }
                else
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "Ha de seleccionar un any i un mes per tal de descarregar el document.");
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }
        }

        #region Events
        protected override bool OnBackButtonPressed()
        {
            DistribucioHoresViewModel.OnBackCommand.Execute(null);
            // Returning true stops the default back navigation, leaving the view model's
            // OnBackCommand to handle going back.
            return true;
        }
        #endregion
    }
}
