/*
 * Serves a page that lists lines and their dates from TornsManager, then downloads the Torns PDF
 * for a chosen line and date, saves it on the device and opens it. Each server call follows the
 * same pattern: an ExceptionUnauthorized signs the user out, and any other exception shows a
 * generic alert. GetLines and LoadTorns check connectivity first and set IsBusy for the duration
 * of the call, while GetDates does neither. The constructor wires commands for loading, page
 * tracking and going back to the main page.
 */
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TornsViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool IsBusy_ { get; set; }
        public bool IsBusy
        {
            get { return IsBusy_; }
            set
            {
                // Equal values return early, so bindings are not told about a repeated assignment.
                if (IsBusy_ == value) { return; }
                IsBusy_ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
            }
        }
        /// <summary>
        /// Returns the available lines. When offline or on any failure it returns an empty array,
        /// never null. An unauthorized response signs the user out.
        /// </summary>
        public async Task<IEnumerable<string>> GetLines()
        {
            IEnumerable<string> lines;

            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;
                try
                {
                    lines = await ManagerFactory.TornsManager.GetLines();
                    // Cleared here because the early return skips the reset after the catch
                    // blocks.
                    IsBusy = false;
                    return lines;
                }
                catch (ExceptionUnauthorized)
                {
                    // After signing out, control falls through to the empty-array return below.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Reached only after one of the catches has run, because success returns inside
                // the try.
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
            // A new empty array is returned for the offline case as well as for both failure
            // cases.
            lines = new string[] { };
            return lines;

        }

        public Command OnLoadTornsCommand { get; set; }
        public Command OnTrackPageCommand { get; set; }
        public Command OnBackCommand { get; set; }

        public TornsViewModel()
        {
            // The load command expects a TornFilter as its parameter.
            OnLoadTornsCommand = new Command(OnLoadTorns);
            OnTrackPageCommand = new Command(OnTrackPage);
            OnBackCommand = new Command(OnBack);
        }

        private void OnBack(object obj)
        {
            // The same "Notícies" label that Login passes to NavigateToMasterDetailPage is passed
            // here.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }

        private void OnTrackPage(object obj)
        {
            TrackPage(Constant.App.Page.TornsCerca);
        }

        private async void OnLoadTorns(object parameter)
        {
            // The parameter must be a TornFilter or null. A null filter fails inside the try in
            // LoadTorns and shows the generic alert.
            var filter = (TornFilter)parameter;
            await LoadTorns(filter);
        }

        private async Task LoadTorns(TornFilter filter)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // Set before the permission prompt, so the busy indicator stays up while the user
                // answers it.
                IsBusy = true;
                try
                {
                    // Storage permission is checked first because the PDF is written to device
                    // storage before it is opened.
                    if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Storage))
                    {
                        var fileBytes = await ManagerFactory.TornsManager.GetTorns(filter.Line, filter.Date);
                        // Always the same file name, so every download goes to TORNS.pdf.
                        ServiceFactory.FileService.Save("TORNS.pdf", fileBytes);
                        // Show opens the file by the name just saved, so it must run after Save.
                        ServiceFactory.FileService.Show("TORNS.pdf");
                    }
                    else
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    // Signing out replaces any alert, so the user sees no error message for an
                    // expired session.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                // Reset after success, denied permission or a handled exception alike.
                IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }
        private string Format(DateTime date)
        {
            // Zero-padded yyyyMMdd: year 7, month 3, day 5 gives "00070305".
            return $"{date.Year.ToString("0000")}{date.Month.ToString("00")}{date.Day.ToString("00")}";
        }

        /// <summary>
        /// Unlike GetLines, this has no connectivity check. Any failure returns null, so callers
        /// must handle null.
        /// </summary>
        public async Task<List<string>> GetDates(string line)
        {
            // Stays null unless the call succeeds, including when an unauthorized response signs
            // the user out.
            List<string> dates = null;

            try
            {
                dates = await ManagerFactory.TornsManager.GetDates(line);
            }
            catch (ExceptionUnauthorized)
            {
                // The sign-out path returns null too, so a caller may receive null after
                // navigation has already started.
                ServiceFactory.NavigationService.SignOut();
            }
            catch (Exception)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }

            return dates;
        }
    }
}
