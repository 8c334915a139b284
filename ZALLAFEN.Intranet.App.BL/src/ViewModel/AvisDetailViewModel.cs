using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// One notice with its documents and the "read and accept" switch. A notice shown full screen
    /// at start must be accepted before leaving; accepting it opens the next pending one.
    /// </summary>
    public class AvisDetailViewModel : ContentPageViewModel
    {
        private AvisDetailOptions Options { get; }
        private Guid? AvisReferencia { get; set; }

        public string Data { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public bool ShowNavigateTo => AvisReferencia != null;
        public List<AvisDeatailDocViewModel> Documents { get; private set; } = new List<AvisDeatailDocViewModel>();
        public bool ShowAttachments => Documents.Count > 0;
        public bool HideAttachments => !ShowAttachments;

        private bool Accepted_;
        public bool Accepted
        {
            get { return Accepted_; }
            set
            {
                if (Accepted_ != value)
                {
                    Accepted_ = value;
                    NotifyPropertyChanged(nameof(Accepted));
                }
            }
        }

        private bool EnableAccept_;
        public bool EnableAccept
        {
            get { return EnableAccept_; }
            set
            {
                if (EnableAccept_ != value)
                {
                    EnableAccept_ = value;
                    NotifyPropertyChanged(nameof(EnableAccept));
                }
            }
        }

        public Command ReloadCommand { get; set; }
        public Command DisplayFitxerCommand { get; set; }
        public Command AcceptCommand { get; set; }
        public Command OnNavigateToCommand { get; set; }

        public AvisDetailViewModel(AvisDetailOptions options)
        {
            Options = options;
            ReloadCommand = new Command(async () => await Run(Load, Messages.ERROR_RECUPERAR_DADES));
            DisplayFitxerCommand = new Command(DisplayFitxer);
            AcceptCommand = new Command(Accept);
            OnNavigateToCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.DetallRelator, Constants.DetallAvis, AvisReferencia.Value));
            ReloadCommand.Execute(null);
        }

        private async Task Load()
        {
            var avis = await ManagerFactory.AvisosManager.GetAvis(Options.Id);
            Data = TextUtility.DateToString(avis.Data);
            Title = avis.Title;
            Message = avis.Message;
            Documents = (avis.Documents ?? new Models.Avisos.AvisDocument[0]).Select(document => new AvisDeatailDocViewModel { Id = document.Id, FileName = document.FileName }).ToList();
            // The switch turns on by itself for an accepted notice; it is disabled first so that
            // this does not accept it again.
            EnableAccept = !avis.Accepted;
            Accepted = avis.Accepted;
            var metadata = await ManagerFactory.AvisosManager.GetMetadata(Options.Id);
            var notificationMetadata = string.IsNullOrEmpty(metadata) ? null : JsonConvert.DeserializeObject<NotificationMetadata>(metadata);
            AvisReferencia = notificationMetadata?.Tipus == NotificationType.Relator && Guid.TryParse(notificationMetadata.Relator?.AvisReferencia, out Guid referencia) ? referencia : (Guid?)null;
            NotifyPropertyChanged(null);
            // A notice that the service still held as unread is read now: the menu takes the
            // service's count again, since the count it loaded at start may already leave it out.
            if (!avis.Read)
            {
                ServiceFactory.AvisService.UpdateAvisCount(await ManagerFactory.AvisosManager.Count());
            }
        }

        private async void DisplayFitxer(object obj)
        {
            var document = (AvisDeatailDocViewModel)obj;
            await Run(() => ShowDocument(document.FileName, () => ManagerFactory.AvisosManager.GetFitxer(document.Id)));
        }

        /// <summary>
        /// Runs on every toggle of the switch, so it acts only when the user turns it on; a refusal
        /// turns it back off.
        /// </summary>
        private async void Accept()
        {
            if (!Accepted || !EnableAccept) return;
            await Run(async () =>
            {
                if (!await ManagerFactory.AvisosManager.AcceptAvis(Options.Id))
                {
                    Accepted = false;
                    await Notify(Messages.ERROR_ACCEPT_AVIS);
                    return;
                }
                EnableAccept = false;
                var pending = (ServiceFactory.InternalStorageService.PendingAvisos ?? new Guid[0]).Where(id => id != Options.Id).ToArray();
                ServiceFactory.InternalStorageService.PendingAvisos = pending;
                await Notify(Messages.ACCEPT_AVIS);
                if (Options.IsFullScreen && pending.Length > 0)
                {
                    ServiceFactory.NavigationService.PushPage(Constants.DetallAvis, Constants.DetallAvis, new AvisDetailOptions { Id = pending[0], IsFullScreen = true });
                }
            }, Messages.ERROR_ACCEPT_AVIS);
            // Offline or after a failure the notice is still not accepted.
            if (EnableAccept) Accepted = false;
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.AvisDetall);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override async void OnBack(object obj)
        {
            if (Options.IsFullScreen && !Accepted)
            {
                await Notify(Messages.ACCEPTAR_AVIS_PER_SORTIR);
                return;
            }
            // The list is built again so that it shows this notice as read.
            ServiceFactory.NavigationService.RemoveFromCache(Constants.Avisos);
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Avisos);
        }
    }
}
