/*
 * Shows one guardia entry looked up by id. The constructor stores the id and starts a load from
 * GuardiesManager, which fills bindable text properties plus a Has flag for each optional one. The
 * flags gate the call and mail commands, so a blank number or address makes the matching button do
 * nothing. Connectivity and authorization are handled inline here rather than through Execute:
 * offline shows an alert, ExceptionUnauthorized signs out, and any other failure shows a generic
 * message.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Constant.App;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.Models;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;


namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class GuardiaDetailViewModel : ContentPageViewModel
    {
        #region "Propeerties"

        /// <summary>
        /// Set once in the constructor; every reload uses this value.
        /// </summary>
        private Guid Id { get; set; }

        string CognomsINom_;
        public string CognomsINom
        {
            get { return CognomsINom_; }
            set
            {
                if (CognomsINom_ != value)
                {
                    CognomsINom_ = value;
                    NotifyPropertyChanged("CognomsINom");
                }
            }
        }

        string Mail_;
        public string Mail
        {
            get { return Mail_; }
            set
            {
                if (Mail_ != value)
                {
                    Mail_ = value;
                    NotifyPropertyChanged("Mail");
                }
            }
        }

        /// <summary>
        /// Each Has flag mirrors its text property and is true only when that text is not null,
        /// empty or whitespace.
        /// </summary>
        bool HasMail_;
        public bool HasMail
        {
            get { return HasMail_; }
            set
            {
                if (HasMail_ != value)
                {
                    HasMail_ = value;
                    NotifyPropertyChanged("HasMail");
                }
            }
        }

        string MobilCurt_;
        public string MobilCurt
        {
            get { return MobilCurt_; }
            set
            {
                if (MobilCurt_ != value)
                {
                    MobilCurt_ = value;
                    NotifyPropertyChanged("MobilCurt");
                }
            }
        }

        bool HasMobilCurt_;
        public bool HasMobilCurt
        {
            get { return HasMobilCurt_; }
            set
            {
                if (HasMobilCurt_ != value)
                {
                    HasMobilCurt_ = value;
                    NotifyPropertyChanged("HasMobilCurt");
                }
            }
        }

        string MobilLlarg_;
        public string MobilLlarg
        {
            get { return MobilLlarg_; }
            set
            {
                if (MobilLlarg_ != value)
                {
                    MobilLlarg_ = value;
                    NotifyPropertyChanged("MobilLlarg");
                }
            }
        }

        bool HasMobilLlarg_;
        public bool HasMobilLlarg
        {
            get { return HasMobilLlarg_; }
            set
            {
                if (HasMobilLlarg_ != value)
                {
                    HasMobilLlarg_ = value;
                    NotifyPropertyChanged("HasMobilLlarg");
                }
            }
        }

        string Tasca_;
        public string Tasca
        {
            get { return Tasca_; }
            set
            {
                if (Tasca_ != value)
                {
                    Tasca_ = value;
                    NotifyPropertyChanged("Tasca");
                }
            }
        }

        bool HasTasca_;
        public bool HasTasca
        {
            get { return HasTasca_; }
            set
            {
                if (HasTasca_ != value)
                {
                    HasTasca_ = value;
                    NotifyPropertyChanged("HasTasca");
                }
            }
        }

        string Equipo_;
        public string Equipo
        {
            get { return Equipo_; }
            set
            {
                if (Equipo_ != value)
                {
                    Equipo_ = value;
                    NotifyPropertyChanged("Equipo");
                }
            }
        }

        bool HasEquipo_;
        public bool HasEquipo
        {
            get { return HasEquipo_; }
            set
            {
                if (HasEquipo_ != value)
                {
                    HasEquipo_ = value;
                    NotifyPropertyChanged("HasEquipo");
                }
            }
        }

        /// <summary>
        /// Start and end are kept as the strings from the entry and have no Has flag.
        /// </summary>
        string _InicioGuardia;
        public string InicioGuardia
        {
            get { return _InicioGuardia; }
            set
            {
                if (_InicioGuardia != value)
                {
                    _InicioGuardia = value;
                    NotifyPropertyChanged("InicioGuardia");
                }
            }
        }

        string _FinGuardia;
        public string FinGuardia
        {
            get { return _FinGuardia; }
            set
            {
                if (_FinGuardia != value)
                {
                    _FinGuardia = value;
                    NotifyPropertyChanged("FinGuardia");
                }
            }
        }

        public Command OnMobilCurtCallCommand { get; set; }
        public Command OnMobilLlargCallCommand { get; set; }
        public Command OnMobileCallCommand { get; set; }
        public Command OnSendMailCommand { get; set; }
        public Command ReloadCommand { get; set; }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Init runs before the commands are assigned. InitViewModel uses none of them, and it runs
        /// synchronously only up to its first await before the constructor continues.
        /// </summary>
        public GuardiaDetailViewModel(Guid id)
        {
            Id = id;
            Init();

            OnMobilCurtCallCommand = new Command(OnMobilCurtCallButtonClicked);
            OnMobilLlargCallCommand = new Command(OnMobilLlargCallButtonClicked);
            OnSendMailCommand = new Command(OnSendMailButtonClicked);

            ReloadCommand = new Command(Init);
        }

        #endregion

        #region "Methods"

        private async void Init()
        {
            await InitViewModel(Id);
        }

        /// <summary>
        /// Loads by the Id property. If the manager returns null, the first field read throws and
        /// lands in the generic catch.
        /// </summary>
        private async System.Threading.Tasks.Task InitViewModel(Guid id)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                IsBusy = true;

                try
                {
                    GuardiaEntry guardiaEntry = await ManagerFactory.GuardiesManager.GetGuardia(Id);

                    CognomsINom = guardiaEntry.CognomsINom;
                    Mail = guardiaEntry.Correu;
                    // Example: a Correu of three spaces gives that Mail text but HasMail false, so
                    // the mail command does nothing.
                    HasMail = !string.IsNullOrWhiteSpace(guardiaEntry.Correu);
                    MobilCurt = guardiaEntry.MobilCurt;
                    HasMobilCurt = !string.IsNullOrWhiteSpace(guardiaEntry.MobilCurt);
                    MobilLlarg = guardiaEntry.MobilLlarg;
                    HasMobilLlarg = !string.IsNullOrWhiteSpace(guardiaEntry.MobilLlarg);
                    Tasca = guardiaEntry.Tasca;
                    HasTasca = !string.IsNullOrWhiteSpace(guardiaEntry.Tasca);
                    Equipo = guardiaEntry.Equipo;
                    HasEquipo = !string.IsNullOrWhiteSpace(guardiaEntry.Equipo);
                    InicioGuardia = guardiaEntry.InicioGuardia;
                    FinGuardia = guardiaEntry.FinGuardia;
                }
                catch (ExceptionUnauthorized e)
                {
                    // When the session is rejected, this signs out instead of showing the error
                    // alert.
                    ServiceFactory.NavigationService.SignOut();
                }
                catch (Exception e)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }

                // Cleared after every outcome of the try, because both catches swallow their
                // exception.
                IsBusy = false;
            }
            else
            {
                // When offline, IsBusy is never set and the fields keep their earlier values; this
                // alert's title is Alert rather than Notificació.
                await ServiceFactory.DialogService.DisplayAlert("Alert", "Dispositiu sense connexió a internet");
            }
        }

        private void OnMobilCurtCallButtonClicked()
        {
            // The flag is false for blank numbers, so the phone service is never asked to dial an
            // empty or whitespace string.
            if (HasMobilCurt)
                ServiceFactory.PhoneService.Call(MobilCurt);
        }

        private void OnMobilLlargCallButtonClicked()
        {
            if (HasMobilLlarg)
                ServiceFactory.PhoneService.Call(MobilLlarg);
        }

        private void OnSendMailButtonClicked()
        {
            // The mail service is only called when the address is not blank.
            if (HasMail)
                ServiceFactory.MailService.SendMail(Mail);
        }

        #endregion

        /// <summary>
        /// Only analytics runs here; the load was started in the constructor.
        /// </summary>
        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.GuardiaDetall);
        }

        protected override void OnDisappearing(object obj)
        {

        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        /// <summary>
        /// Back always goes to the main page, with Guàrdies passed as the argument.
        /// </summary>
        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Guàrdies");
        }
    }
}
