/*
 * Lets the user pick a year and a quarter, then hands them to the view model to download a PDF.
 * The constructor runs Load, which makes sure a view model is the binding context. When the device
 * is online, Load fetches the available years and fills the year picker newest first. Changing the
 * year fetches that year's quarters into the second picker, and the button passes both selections
 * to the view model. Failures in these steps are caught and shown as a Catalan alert instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreballNoPresencialPage : ContentPage
    {

        /// <summary>
        /// Casts the binding context. It is null until Load assigns a view model, so any member
        /// reached through it before then would fail.
        /// </summary>
        public TreballNoPresencialViewModel TreballNoPresencialViewModel => (TreballNoPresencialViewModel)BindingContext;
        private ServiceFactory ServiceFactory { get; set; }

        public TreballNoPresencialPage()
        {
            ServiceFactory = new ServiceFactory();

            InitializeComponent();
            // Runs after InitializeComponent so the pickers already exist. Load is async void, so
            // the constructor returns before the years arrive.
            Load();
        }

        public async void OnSelectedYearChanged(object sender, EventArgs e)
        {
            if (YearPicker.SelectedItem != null && YearPicker.SelectedItem.ToString() != "")
            {
                try
                {
                    // The picker items are the strings written by UpdatePicker, so parsing the
                    // selection back to int recovers the year.
                    var trimestres = (await TreballNoPresencialViewModel.GetTrimestre(int.Parse(YearPicker.SelectedItem.ToString()))).ToList();
                    UpdateTrimestre(trimestres);

                    // Preselects the first quarter, which after the descending sort is the highest
                    // by string order.
                    TrimPicker.SelectedIndex = 0;
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            }
        }

        async void Load()
        {
            // Keeps a view model that was already assigned and only creates one when none is set.
            if (TreballNoPresencialViewModel == null)
            {
                BindingContext = new TreballNoPresencialViewModel();
            }

            if (CrossConnectivity.Current.IsConnected)
            {
                TreballNoPresencialViewModel.IsBusy = true;

                try
                {
                    var anys = await TreballNoPresencialViewModel.GetAnys();
                    if (anys != null && anys.Count() > 0)
                    {
                        UpdatePicker(anys);

                        // Selects index 0, which is the most recent year after the descending
                        // sort.
                        YearPicker.SelectedIndex = 0;
                    }
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Placed after the try/catch so the busy flag is cleared whether loading succeeded
                // or failed.
                TreballNoPresencialViewModel.IsBusy = false;
            }
            else
                await ServiceFactory.DialogService.DisplayAlert("Notificació", $"Dispositiu sense connexió a internet");
        }

        private void UpdatePicker(IEnumerable<int> anys)
        {
            if (YearPicker.Items != null)
            {
                YearPicker.Items.Clear();
            }

            foreach (var any in anys.OrderByDescending(any => any))
            {
                YearPicker.Items.Add(any.ToString());
            }
        }

        private void UpdateTrimestre(IEnumerable<string> trimestres)
        {
            if (TrimPicker.Items != null)
            {
                TrimPicker.Items.Clear();
            }

            foreach (var trimestre in trimestres.OrderByDescending(trimestre => trimestre))
            {
                TrimPicker.Items.Add(trimestre.ToString());
            }
        }

        public async void OnButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (YearPicker.SelectedItem != null && YearPicker.SelectedItem.ToString() != "")
                {
                    if (TrimPicker.SelectedItem != null && TrimPicker.SelectedItem.ToString() != "")
                    {
                        // Both pickers hold strings, so the year goes back as an int and the
                        // quarter as its text.
                        TreballNoPresencialViewModel.DownloadPdF(int.Parse(YearPicker.SelectedItem.ToString()), TrimPicker.SelectedItem.ToString());
                    }
                    else
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", $"Ha de seleccionar un any i un mes per tal de descarregar el document.");
                }
                else
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", $"Ha de seleccionar un any i un mes per tal de descarregar el document.");
            }
            catch (Exception ex)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TreballNoPresencialViewModel.OnBackCommand.Execute(null);
            // Returning true consumes the hardware back press, so the view model's command handles
            // navigation instead of the default.
            return true;
        }
    }
}
