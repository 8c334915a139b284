/*
 * Registered as a Xamarin.Forms dependency, it keeps the NumAvisos count on the main page's menu
 * view model in step: a read lowers it by one, and an update overwrites it.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.AvisService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class AvisService : IAvisService
    {
        /// <summary>
        /// Casts on every access, so it throws if the current MainPage is not a
        /// GenericMasterDetailPage.
        /// </summary>
        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public void AvisRead()
        {
            MainPage.Menu.MenuViewModel.NumAvisos--;
        }

        public void UpdateAvisCount(int count)
        {
            MainPage.Menu.MenuViewModel.NumAvisos = count;
        }
    }
}
