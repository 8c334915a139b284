/*
 * Fills the notifications list from NotificationsManager and keeps the menu's unread count in
 * step. Load replaces the backing list, signals that Notificacions changed, and then sets the
 * count from the manager. Because Notificacions is rebuilt from the backing list on each read, a
 * Search change only needs a change notice for Notificacions to apply the filter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Notificacions
{
    /// <summary>
    /// The user's notifications, filtered by Search on every read of Notificacions; deleting,
    /// reading all or deleting all reloads the list and the menu's unread count.
    /// </summary>
    public class NotificacionsListViewModel : MissatgesListViewModel
    {
        private List<NotificacionsItemViewModel> Notificacions_ = new List<NotificacionsItemViewModel>();
        /// <summary>
        /// Every read allocates a new collection, so items added to it are not kept; the list
        /// changes only through Notificacions_ in Load.
        /// </summary>
        public ObservableCollection<NotificacionsItemViewModel> Notificacions =>
            new ObservableCollection<NotificacionsItemViewModel>(Notificacions_.Where(notificacio => Matches(notificacio.Title)));

        /// <summary>
        /// The base receives the name of the list property and the messages for failed reads and
        /// deletions.
        /// </summary>
        public NotificacionsListViewModel() : base(nameof(Notificacions), Messages.ERROR_LLEGIR_NOTIFICACIONS, Messages.ERROR_ESBORRAR_NOTIFICACIONS)
        {
        }

        protected override async Task Load()
        {
            var notificacions = await ManagerFactory.NotificationsManager.GetList();
            Notificacions_ = notificacions.Select(notificacio => new NotificacionsItemViewModel { Id = notificacio.Id, Title = notificacio.Title, Data = TextUtility.DateToString(notificacio.Data), Read = notificacio.Read }).ToList();
            NotifyPropertyChanged(nameof(Notificacions));
            // The count is fetched after the list, so it reflects the server's state after any
            // read-all or delete that led to this reload.
            ServiceFactory.NotificationService.UpdateNotificationCount(await ManagerFactory.NotificationsManager.Count());
        }

        protected override Task ReadAll() => ManagerFactory.NotificationsManager.ReadAllNotifications();

        /// <summary>
        /// item must be a NotificacionsItemViewModel; any other type throws InvalidCastException.
        /// </summary>
        protected override Task<bool> Delete(object item) => ManagerFactory.NotificationsManager.DeleteNotification(((NotificacionsItemViewModel)item).Id);

        protected override Task DeleteAll() => ManagerFactory.NotificationsManager.DeleteAllNotifications();

        protected override void OnSelected(object obj)
        {
            var notificacio = (NotificacionsItemViewModel)obj;
            // Read is passed on so the detail page lowers the unread count only for a notification
            // that was still unread.
            ServiceFactory.NavigationService.NavigateToPage(Constants.DetallNotificacio, Constants.Notificacions, new NotificationDetailOptions { Id = notificacio.Id, Read = notificacio.Read });
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.NotificacionsLlista);
        }
    }
}
