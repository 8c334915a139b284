/*
 * Loads one notification by Options.Id, shows its date, title and message, and reads its JSON
 * metadata to find a Relator notice to link to. The constructor starts Load without waiting, so
 * the properties are empty until NotifyPropertyChanged(null) refreshes every binding at the end of
 * Load. Opening an unread notification lowers the count through NotificationService, and
 * ReloadCommand runs the same Load again.
 */
using System;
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
    /// One notification; when its metadata points to a Relator notice, a row leads to that notice.
    /// </summary>
    public class NotificationDetailViewModel : ContentPageViewModel
    {
        private NotificationDetailOptions Options { get; }
        private Guid? AvisReferencia { get; set; }

        public string Data { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public bool ShowNavigateTo => AvisReferencia != null;

        public Command ReloadCommand { get; set; }
        public Command OnNavigateToCommand { get; set; }
        public Command OnTrackPageCommand => AppearingCommand;

        public NotificationDetailViewModel(NotificationDetailOptions options)
        {
            Options = options;
            ReloadCommand = new Command(Load);
            // AvisReferencia.Value throws when it is null; it holds a value only while
            // ShowNavigateTo is true.
            OnNavigateToCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.DetallRelator, Constants.DetallNotificacio, AvisReferencia.Value));
            Load();
        }

        private async void Load()
        {
            await Run(async () =>
            {
                var notification = await ManagerFactory.NotificationsManager.GetNotification(Options.Id);
                Data = TextUtility.DateToString(notification.Data);
                Title = notification.Title;
                Message = notification.Message;
                var metadata = await ManagerFactory.NotificationsManager.GetMetadata(Options.Id);
                // Null or empty metadata means no link and skips the JSON parser.
                var notificationMetadata = string.IsNullOrEmpty(metadata) ? null : JsonConvert.DeserializeObject<NotificationMetadata>(metadata);
                // A link needs both Tipus equal to Relator and an AvisReferencia that parses as a
                // Guid; a missing Relator section or malformed text gives null, which makes
                // ShowNavigateTo false.
                AvisReferencia = notificationMetadata?.Tipus == NotificationType.Relator && Guid.TryParse(notificationMetadata.Relator?.AvisReferencia, out Guid referencia) ? referencia : (Guid?)null;
                // A null property name raises one notice for all properties, since Data, Title,
                // Message and ShowNavigateTo have no notifying setters.
                NotifyPropertyChanged(null);
                // Only a notification still unread when it was opened lowers the menu's count,
                // once.
                if (!Options.Read)
                {
                    // ReloadCommand runs Load again; with Read now true, that second run leaves
                    // the count alone.
                    Options.Read = true;
                    ServiceFactory.NotificationService.NotificationRead();
                }
            });
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.NotificacioDetall);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // The list is built again so that it shows this notification as read.
            ServiceFactory.NavigationService.RemoveFromCache(Constants.Notificacions);
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Notificacions);
        }
    }
}
