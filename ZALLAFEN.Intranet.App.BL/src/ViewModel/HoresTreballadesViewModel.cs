/*
 * Fetches the worked-hours data for a chosen year, saves it as "HORES TREBALLADES.pdf" and opens
 * that file, and also supplies the list of selectable years. IsEnabled drives the button colours
 * and IsButtonEnabled, and the load command does nothing while it is false. Both fetches check
 * connectivity first and raise IsBusy around the call. ExceptionUnauthorized signs the user out,
 * while any other failure, or being offline, shows a Catalan alert instead of throwing.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class HoresTreballadesViewModel : ContentPageViewModel
    {

        private bool IsEnabled_ { get; set; }
        /// <summary>
        /// Acts only on a real change: it swaps both colour strings and sets IsButtonEnabled
        /// together so they stay in step. IsEnabled raises no notification of its own, so views see
        /// the change only through those three properties.
        /// </summary>
        public bool IsEnabled
        {
            get { return IsEnabled_; }
            set
            {
                if (IsEnabled_ != value)
                {
                    IsEnabled_ = value;
                    if (value)
                    {
                        ColorButton = Colors.ColorButtonEnabled;
                        ColorButtonTitle = Colors.ColorButtonTitleEnabled;
                        IsButtonEnabled = true;
                    }
                    else
                    {
                        ColorButton = Colors.ColorButtonDisabled;
                        ColorButtonTitle = Colors.ColorButtonTitleDisabled;
                        IsButtonEnabled = false;
                    }
                }
            }
        }
        private bool IsButtonEnabled_ { get; set; }
        public bool IsButtonEnabled
        {
            get { return IsButtonEnabled_; }
            set
            {
                if (IsButtonEnabled_ != value)
                {
                    IsButtonEnabled_ = value;
                    NotifyPropertyChanged("IsButtonEnabled");
                }
            }
        }
        private string ColorButtonTitle_ { get; set; }
        public string ColorButtonTitle
        {
            // Null is mapped to an empty string, so a binding gets "" instead of null while the
            // value is still unset; the colour getter below does the same.
            get { return EmptyStringIfNull(ColorButtonTitle_); }
            set
            {
                if (ColorButtonTitle_ != value)
                {
                    ColorButtonTitle_ = value;
                    NotifyPropertyChanged("ColorButtonTitle");
                }
            }
        }
        private string ColorButton_ { get; set; }
        public string ColorButton
        {
            get { return EmptyStringIfNull(ColorButton_); }
            set
            {
                if (ColorButton_ != value)
                {
                    ColorButton_ = value;
                    NotifyPropertyChanged("ColorButton");
                }
            }
        }

        public Command OnLoadHoresTreballadesCommand { get; set; }

        public HoresTreballadesViewModel()
        {
            OnLoadHoresTreballadesCommand = new Command(OnLoadHoresTreballades);
            // IsEnabled_ starts false, so this assignment counts as a change and applies the
            // enabled colours and the button state at construction.
            IsEnabled = true;
        }

        private async void OnLoadHoresTreballades(object parameter)
        {
            if (IsEnabled)
            {
                // The command parameter must be a boxed int year; any other type makes this cast
                // throw.
                int year = (int)parameter;
                await LoadHoresTreballades(year);
            }
        }

        private async Task LoadHoresTreballades(int year)
        {
            // Connectivity is checked before IsBusy is set, so the offline path shows its alert
            // without toggling the busy state.
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    // Storage permission is checked before the download, so nothing is fetched
                    // when access is denied.
                    var permission = await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage);
                    if (permission)
                    {
                        var data = await ManagerFactory.HoresTreballadesManager.GetHoresTreballades(year);
                        // Show reads the file that Save has just written, and both use the same
                        // literal name, so changing one name requires changing the other.
                        ServiceFactory.FileService.Save("HORES TREBALLADES.pdf", data);
                        ServiceFactory.FileService.Show("HORES TREBALLADES.pdf");
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (ExceptionUnauthorized exp)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception exp)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Both catch blocks return normally, so the busy flag is cleared after success and
                // after either failure.
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Returns the manager's years on success; when offline or after any caught failure it
        /// returns an empty array, so callers get a sequence and not null.
        /// </summary>
        public async Task<IEnumerable<int>> GetYears()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    var years = await ManagerFactory.HoresTreballadesManager.GetYears();
                    // The busy flag is cleared here because returning from inside the try skips
                    // the reset after the catch blocks.
                    IsBusy = false;
                    return years;
                }
                catch (ExceptionUnauthorized exp)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception exp)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

            return new int[0];
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.HoresTreballades);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // Back always goes to the main page with the "Notícies" argument, not to the previous
            // page.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
