/*
 * Lets the user pick a year and quarter and download the matching remote-work tracking PDF, which
 * is saved to device storage and then opened. GetAnys and GetTrimestre fill the pickers from
 * DadesManager. DownloadPdF fetches the bytes, checks storage permission, writes the file and
 * shows it, with IsBusy raised around the work for a busy indicator. An ExceptionUnauthorized from
 * any of the three signs the user out. Connectivity is checked in the constructor and again before
 * each download.
 */
namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Linq;    
    using ZALLAFEN.Intranet.App.BL.Constant;
    using ZALLAFEN.Intranet.App.BL.Constant.App;
    using ZALLAFEN.Intranet.App.BL.ViewModel;
    using ZALLAFEN.Intranet.App.BL.Exceptions;
    using Xamarin.Forms;
    using Plugin.Connectivity;

    public class TreballNoPresencialViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The first slot is the last space-separated token of the quarter text, with hyphens
        /// replaced by underscores; the second slot is the year.
        /// </summary>
        private const string TreballNoPresencialName = "seguiment_no_presencial_{0}_{1}.pdf";

        private bool IsBusy_
        {
            get;
            set;
        }

        public bool IsBusy
        {
            get
            {
                return this.IsBusy_;
            }

            set
            {
                if (this.IsBusy_ != value)
                {
                    this.IsBusy_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("IsBusy"));
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Command OnTrackPageCommand { get; set; }

        public Command OnBackCommand { get; set; }

        public TreballNoPresencialViewModel()
        {
            this.Init();

            this.OnBackCommand = new Command((obj) => this.OnBack(obj));
        }

        private void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }

        private void Init()
        {
            
            // This only warns the user; construction continues and the back command is still
            // created when offline.
            if (false == CrossConnectivity.Current.IsConnected)
            {
                ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

        }

        /// <summary>
        /// Because this is async void, nothing can await completion or catch its errors.
        /// Unauthorized signs out, any other failure shows an alert, and IsBusy returns to false
        /// after both catches.
        /// </summary>
        public async void DownloadPdF(int any, string trimestre)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                this.TrackEvent(GoogleAnalyticsEvent.DescarregarNomina, GoogleAnalyticsEventCategory.Nomines);
                this.IsBusy = true;
                try
                {

                    var content = await ManagerFactory.DadesManager.GetPdfTreballNoPresecial(any, trimestre);
                    // When the manager returns null, nothing is saved and no message is shown.
                    if (null != content)
                    {
                        if (await ServiceFactory.PermissionsService.CheckPermission(ZALLAFEN.Intranet.App.BL.Service.Permissions.Permission.Storage))
                        {
                            // For example, trimestre "Trimestre 1-3" with any 2022 has the last
                            // token "1-3", producing "seguiment_no_presencial_1_3_2022.pdf". Text
                            // with no spaces is used entirely.
                            var res = trimestre.Split(' ');
                            
                            ServiceFactory.FileService.Save(string.Format(TreballNoPresencialName, res.Last().Replace('-', '_'), any), content);
                            // The name is rebuilt from the same values so that Show opens exactly
                            // the file Save just wrote.
                            ServiceFactory.FileService.Show(string.Format(TreballNoPresencialName, res.Last().Replace('-', '_'), any));
                        }
                        else
                        {
                            await ServiceFactory.DialogService.DisplayAlert("Notificació", "No es pot accedir als fitxers del dispositiu");
                        }
                    }
                }
                catch (ExceptionUnauthorized)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception ex)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
                this.IsBusy = false;
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }
        }



        public async Task<IEnumerable<int>> GetAnys()
        {
            // Remains null if the call is unauthorized, so callers must expect null; exceptions
            // other than ExceptionUnauthorized reach the caller.
            IEnumerable<int> anys = null;
            try
            {
                anys = await ManagerFactory.DadesManager.GetAnysTreballsNoPresencials();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }

            return anys;
        }

        public async Task<IEnumerable<string>> GetTrimestre(int year)
        {
            // Initialised to an empty list, so a sign-out leaves callers with an empty sequence
            // instead of null, unlike GetAnys.
            IEnumerable<string> trimestres = new List<string>();
            try
            {
                trimestres = await ManagerFactory.DadesManager.GetTrimestresTreballsNoPresencials(year);                
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            return trimestres;
        }


    }
}
