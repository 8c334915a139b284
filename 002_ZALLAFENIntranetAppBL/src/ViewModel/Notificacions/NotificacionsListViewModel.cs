using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Notificacions
{
    /// <summary>
    /// The user's notifications, filtered by Search on every read of Notificacions; deleting,
    /// reading all or deleting all reloads the list and the menu's unread count.
    /// </summary>
    public class NotificacionsListViewModel : ContentPageViewModel
    {
        private List<NotificacionsItemViewModel> Notificacions_ = new List<NotificacionsItemViewModel>();
        public ObservableCollection<NotificacionsItemViewModel> Notificacions =>
            new ObservableCollection<NotificacionsItemViewModel>(Notificacions_.Where(notificacio => Normalize(notificacio.Title).Contains(Normalize(Search))));

        private string Search_ = string.Empty;
        public string Search
        {
            get { return Search_; }
            set
            {
                if (Search_ != value)
                {
                    Search_ = value;
                    NotifyPropertyChanged(nameof(Search));
                    NotifyPropertyChanged(nameof(Notificacions));
                }
            }
        }

        public Command SelectedCommand { get; set; }
        public Command ReloadCommand { get; set; }
        public Command DeleteCommand { get; set; }
        public Command ReadAllCommand { get; set; }
        public Command DeleteAllCommand { get; set; }
        public Command OnTrackPageCommand => AppearingCommand;

        public NotificacionsListViewModel()
        {
            SelectedCommand = new Command(OnSelected);
            ReloadCommand = new Command(async () => await Run(Load, Messages.ERROR_RECUPERAR_DADES));
            DeleteCommand = new Command(OnDelete);
            ReadAllCommand = new Command(async () => await Run(async () => { await ManagerFactory.NotificationsManager.ReadAllNotifications(); await Load(); }, Messages.ERROR_LLEGIR_NOTIFICACIONS));
            DeleteAllCommand = new Command(async () => await Run(async () => { await ManagerFactory.NotificationsManager.DeleteAllNotifications(); await Load(); }, Messages.ERROR_ESBORRAR_NOTIFICACIONS));
            ReloadCommand.Execute(null);
        }

        private static string Normalize(string text) => (text ?? string.Empty).ToLower().RemoveAccents();

        private async Task Load()
        {
            var notificacions = await ManagerFactory.NotificationsManager.GetList();
            Notificacions_ = notificacions.Select(notificacio => new NotificacionsItemViewModel { Id = notificacio.Id, Title = notificacio.Title, Data = TextUtility.DateToString(notificacio.Data), Read = notificacio.Read }).ToList();
            NotifyPropertyChanged(nameof(Notificacions));
            ServiceFactory.NotificationService.UpdateNotificationCount(await ManagerFactory.NotificationsManager.Count());
        }

        private void OnSelected(object obj)
        {
            var notificacio = (NotificacionsItemViewModel)obj;
            ServiceFactory.NavigationService.NavigateToPage(Constants.DetallNotificacio, Constants.Notificacions, new NotificationDetailOptions { Id = notificacio.Id, Read = notificacio.Read });
        }

        private async void OnDelete(object obj)
        {
            var notificacio = (NotificacionsItemViewModel)obj;
            await Run(async () =>
            {
                if (await ManagerFactory.NotificationsManager.DeleteNotification(notificacio.Id)) await Load();
                else await Notify(Messages.ERROR_ESBORRAR_NOTIFICACIONS);
            }, Messages.ERROR_ESBORRAR_NOTIFICACIONS);
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.NotificacionsLlista);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Noticies);
        }
    }
}
