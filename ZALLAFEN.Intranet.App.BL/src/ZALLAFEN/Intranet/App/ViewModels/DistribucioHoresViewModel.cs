/*
 * Lets the user pick a year and month and download the matching hours-distribution PDF, which is
 * saved to device storage and then opened. GetAnys and GetMesos fill the pickers from
 * DadesManager. DownloadPdF fetches the file, checks storage permission, writes it and shows it,
 * with IsBusy true while it runs. An ExceptionUnauthorized from any of the three signs the user
 * out. Connectivity is checked once in the constructor and again before each download.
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

    public class DistribucioHoresViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The first slot is the last space-separated token of the month text, with hyphens turned
        /// into underscores; the second slot is the year.
        /// </summary>
        private const string DistribucioHoresName = "distribucio_hores_{0}_{1}.pdf";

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

        public DistribucioHoresViewModel()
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
            
            // This only shows a warning. The view model is still built and its back command is
            // wired even when offline.
            if (false == CrossConnectivity.Current.IsConnected)
            {
                ServiceFactory.DialogService.DisplayAlert("Notificació", "Dispositiu sense connexió a internet");
            }

        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions. Failures
        /// other than unauthorized end in an alert, and IsBusy is cleared after either catch.
        /// </summary>
        public async void DownloadPdF(int any, string mes)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                this.TrackEvent(GoogleAnalyticsEvent.DescarregarNomina, GoogleAnalyticsEventCategory.Nomines);
                this.IsBusy = true;
                try
                {

                    var content = await ManagerFactory.DadesManager.GetPdfDistribucioHores(any, mes);
                    // A null payload ends quietly, with no file written and no alert shown.
                    if (null != content)
                    {
                        if (await ServiceFactory.PermissionsService.CheckPermission(ZALLAFEN.Intranet.App.BL.Service.Permissions.Permission.Storage))
                        {
                            // For example, mes "Setembre 1-15" with any 2021 has the last token
                            // "1-15", giving "distribucio_hores_1_15_2021.pdf". A month text
                            // without spaces is used whole.
                            var res = mes.Split(' ');
                            
                            ServiceFactory.FileService.Save(string.Format(DistribucioHoresName, res.Last().Replace('-', '_'), any), content);
                            // Show must get the same name that Save wrote, so both build it from
                            // identical inputs.
                            ServiceFactory.FileService.Show(string.Format(DistribucioHoresName, res.Last().Replace('-', '_'), any));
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
            // Stays null when the user is unauthorized, so callers must handle a null list. Other
            // exceptions propagate to the caller.
            IEnumerable<int> anys = null;
            try
            {
                anys = await ManagerFactory.DadesManager.GetAnysDistribucioHores();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }

            return anys;
        }

        public async Task<IEnumerable<string>> GetMesos(int year)
        {
            // Starts as an empty list, so an unauthorized call returns an empty result rather than
            // null, unlike GetAnys.
            IEnumerable<string> mesos = new List<string>();
            try
            {
                mesos = await ManagerFactory.DadesManager.GetMesosDistribucioHores(year);                
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            return mesos;
        }


    }
}
