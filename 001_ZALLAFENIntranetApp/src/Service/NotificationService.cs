using ZALLAFEN.Intranet.App.BL.Service;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.NotificationService))]
namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Keeps the menu's unread notification counter in step; assumes the main page is a
    /// GenericMasterDetailPage.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public void NotificationRead()
        {
            // A count loaded after the read already left it out, so it never goes below zero.
            if (MainPage.Menu.MenuViewModel.NumNotificacions > 0)
                MainPage.Menu.MenuViewModel.NumNotificacions--;
        }

        public void UpdateNotificationCount(int count)
        {
            MainPage.Menu.MenuViewModel.NumNotificacions = count;
        }
    }
}
