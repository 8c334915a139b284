/*
 * Drives the detail screen for one phone-directory entry. The constructor copies the row fields
 * from a DirectoriItemViewModel and then starts an asynchronous fetch of the full entry, keyed by
 * Usuari. That fetch fills in the name, mail, landline, extension and mobile, and sets a Has flag
 * for each. The call and mail commands act only when the matching flag is true, so they do nothing
 * before the fetch succeeds, and they stay inactive after a failure or when the device is offline.
 * An unauthorized response signs the user out, while any other failure shows an alert.
 */
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models;
using Plugin.Connectivity;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.ViewModels
{
    public class DirectoriDetailViewModel : RaltarelObservableObject
    {
        /// <summary>
        /// Usuari and ServiceFactory must be assigned before Init runs, because InitViewModel reads
        /// Usuari and its failure paths use the dialog and navigation services.
        /// </summary>
        public DirectoriDetailViewModel(DirectoriItemViewModel directoriItem)
        {
            Usuari = directoriItem.Usuari;
            Color = directoriItem.Color;
            HasPicture = directoriItem.HasPicture;
            Code = directoriItem.Code;
            // Login takes the row's Mail, and the Picture property builds its URL from it.
            Login = directoriItem.Mail;
            CognomsINom = directoriItem.CognomsINom;
            Departament = directoriItem.Departament;
            ServiceFactory = new ServiceFactory();

            // Init is async void, so the constructor continues as soon as the fetch first awaits.
            // If the device is online and Usuari is set, IsBusy is already true by then, and the
            // commands below are assigned while the load is still running.
            Init();
            OnMobileCallCommand = new Command(OnMobileCallButtonClicked);
            OnPhoneCallCommand = new Command(OnPhoneCallButtonClicked);
            OnExtensioCallCommand = new Command(OnExtensioCallButtonClicked);
            OnSendMailCommand = new Command(OnSendMailButtonClicked);
            OnBackCommand = new Command(OnBackButtonClicked);
            // Reload repeats the whole Init path, including the connectivity check and the fetch.
            ReloadCommand = new Command(Init);
            OnTrackPageCommand = new Command(OnTrackPage);
        }

        private void OnTrackPage(object obj)
        {
            ServiceFactory.GoogleAnalyticsService.TrackPage(BL.Constant.App.Page.DirectoriDetall);
        }

        /// <summary>
        /// Every read of this property builds a new manager against Constants.Url, so no manager
        /// state carries over between loads.
        /// </summary>
        private DirectoriManager DirectoriManager => new DirectoriManager(Constants.Url);

        public string AccessToken => ServiceFactory.InternalStorageService.AccessToken;

        public string Login { get; set; }
        public Color Color { get; set; }
        /// <summary>
        /// A new source is built on every read, with caching turned on for 24 hours. For example,
        /// Login "x@y" produces the address UrlPictureCustomSize + "?email=x@y&amp;size=200".
        /// </summary>
        public UriImageSource Picture
        {
            get
            {
                UriImageSource uri = new UriImageSource();
                uri.CachingEnabled = true;
                uri.CacheValidity = new TimeSpan(24, 0, 0);
                uri.Uri = new Uri(string.Format("{0}?email={1}&size={2}", Constants.UrlPictureCustomSize, Login, 200));
                return uri;
            }
        }
        public bool HasPicture { get; set; }
        /// <summary>
        /// Computed from HasPicture on each read. HasPicture is a plain auto-property that does not
        /// go through Set.
        /// </summary>
        public bool NotHasPicture => !HasPicture;
        public string Code { get; set; }
        private ServiceFactory ServiceFactory { get; set; }

        public string CognomsINom { get; set; }
        public string Departament { get; set; }
        private string Usuari { get; set; }

        /// <summary>
        /// The getter passes the backing field through EmptyStringIfNull, and the setter goes
        /// through Set, unlike the plain auto-properties that the constructor copies.
        /// </summary>
        public string NomICognoms
        {
            get
            {
                return EmptyStringIfNull(NomICognoms_);
            }
            set
            {
                Set(ref NomICognoms_, value);
            }
        }
        private string NomICognoms_;

        public bool HasMail
        {
            get
            {
                return HasMail_;
            }
            set
            {
                Set(ref HasMail_, value);
            }
        }
        /// <summary>
        /// This backing field is public, so a direct write to it bypasses Set. The same holds for
        /// the other public underscore fields below.
        /// </summary>
        public bool HasMail_;

        public string Mail
        {
            get
            {
                return EmptyStringIfNull(Mail_);
            }
            set
            {
                Set(ref Mail_, value);
            }
        }
        public string Mail_;

        public bool HasTelefon
        {
            get
            {
                return HasTelefon_;
            }
            set
            {
                Set(ref HasTelefon_, value);
            }
        }
        public bool HasTelefon_;

        public string Telefon
        {
            get
            {
                return EmptyStringIfNull(Telefon_);
            }
            set
            {
                Set(ref Telefon_, value);
            }
        }
        public string Telefon_;

        public bool HasTelefonExtensio
        {
            get
            {
                return HasTelefonExtensio_;
            }
            set
            {
                Set(ref HasTelefonExtensio_, value);
            }
        }
        public bool HasTelefonExtensio_;

        public string TelefonExtensio
        {
            get
            {
                return EmptyStringIfNull(TelefonExtensio_);
            }
            set
            {
                Set(ref TelefonExtensio_, value);
            }
        }
        public string TelefonExtensio_;

        public string Mobile
        {
            get
            {
                return EmptyStringIfNull(Mobile_);
            }
            set
            {
                Set(ref Mobile_, value);
            }
        }
        public string Mobile_;

        public bool HasMobile
        {
            get
            {
                return HasMobile_;
            }
            set
            {
                Set(ref HasMobile_, value);
            }
        }
        public bool HasMobile_;

        public Command OnExtensioCallCommand { get; set; }
        public Command OnPhoneCallCommand { get; set; }
        public Command OnMobileCallCommand { get; set; }
        public Command OnSendMailCommand { get; set; }
        public Command OnBackCommand { get; set; }
        public Command ReloadCommand { get; set; }

        public Command OnTrackPageCommand { get; set; }

        /// <summary>
        /// An async void wrapper lets the same load serve both as the constructor's start-up call
        /// and as the ReloadCommand action.
        /// </summary>
        private async void Init()
        {
            await InitViewModel(Usuari);
        }


        private async Task InitViewModel(string usuari)
        {
            // When offline, only an alert is shown. The copied row fields remain, and every Has
            // flag keeps its previous value.
            if (CrossConnectivity.Current.IsConnected)
            {
                // An empty or null Usuari skips the fetch silently, with no alert and no change to
                // IsBusy.
                if (!String.IsNullOrEmpty(usuari))
                {
                    IsBusy = true;

                    try
                    {
                        var DirectoryEntry = await DirectoriManager.GetEntry(usuari);
                        NomICognoms = DirectoryEntry.NomICognoms;
                        Mail = DirectoryEntry.Mail;
                        // The flags use IsNullOrWhiteSpace while the text is stored as given, so a
                        // number made only of spaces is kept but treated as absent.
                        HasMail = !string.IsNullOrWhiteSpace(DirectoryEntry.Mail);
                        Telefon = DirectoryEntry.Telefon;
                        HasTelefon = !string.IsNullOrWhiteSpace(DirectoryEntry.Telefon);
                        TelefonExtensio = DirectoryEntry.TelefonExtensio;
                        HasTelefonExtensio = !string.IsNullOrWhiteSpace(DirectoryEntry.TelefonExtensio);
                        Mobile = DirectoryEntry.Mobil;
                        HasMobile = !string.IsNullOrWhiteSpace(DirectoryEntry.Mobil);
                    }
                    catch (ExceptionUnauthorized)
                    {
                        ServiceFactory.NavigationService.SignOut();
                    }
                    catch (Exception)
                    {
                        await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                    }

                    // Reached after a success or after either catch, so IsBusy is cleared in all
                    // of those cases.
                    IsBusy = false;
                }
            }
            else
            {
                await ServiceFactory.DialogService.DisplayAlert("Alert", "Dispositiu sense connexió a internet");
            }
        }

        /// <summary>
        /// Each call handler checks its Has flag first, so it does nothing until a load has found a
        /// non-blank number.
        /// </summary>
        private void OnPhoneCallButtonClicked()
        {
            if (HasTelefon) ServiceFactory.PhoneService.Call(Telefon);
        }
        private void OnExtensioCallButtonClicked()
        {
            if (HasTelefonExtensio) ServiceFactory.PhoneService.Call(TelefonExtensio);
        }
        private void OnMobileCallButtonClicked()
        {
            if (HasMobile) ServiceFactory.PhoneService.Call(Mobile);
        }
        private void OnSendMailButtonClicked()
        {
            if (HasMail) ServiceFactory.MailService.SendMail(Mail);
        }
        /// <summary>
        /// Returns to the main page with the directory title as the option key. A navigation error
        /// shows the same message as a failed load.
        /// </summary>
        private void OnBackButtonClicked()
        {
            try
            {
                ServiceFactory.NavigationService.NavigateToMainPage(Constants.Directori);
            }
            catch (Exception)
            {
                ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }
        }
    }
}
