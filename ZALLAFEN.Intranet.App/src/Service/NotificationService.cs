/*
 * Dependency-registered bridge to the NumNotificacions counter on the main page's menu view model.
 * NotificationRead lowers it by one with no lower bound, so a count of 0 becomes -1.
 * UpdateNotificationCount overwrites it.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.NotificationService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class NotificationService : INotificationService
    {
        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public void NotificationRead()
        {
            MainPage.Menu.MenuViewModel.NumNotificacions--;
        }

        public void UpdateNotificationCount(int count)
        {
            MainPage.Menu.MenuViewModel.NumNotificacions = count;
        }
    }
}
