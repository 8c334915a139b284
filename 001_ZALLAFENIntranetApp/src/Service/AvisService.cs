using ZALLAFEN.Intranet.App.BL.Service;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.AvisService))]
namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Keeps the menu's unread notice counter in step; assumes the main page is a
    /// GenericMasterDetailPage.
    /// </summary>
    public class AvisService : IAvisService
    {
        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public void AvisRead()
        {
            // A count loaded after the read already left it out, so it never goes below zero.
            if (MainPage.Menu.MenuViewModel.NumAvisos > 0)
                MainPage.Menu.MenuViewModel.NumAvisos--;
        }

        public void UpdateAvisCount(int count)
        {
            MainPage.Menu.MenuViewModel.NumAvisos = count;
        }
    }
}
