using System.Threading.Tasks;
using Plugin.Connectivity;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Services;

namespace ZALLAFEN.Intranet.App.Data.Services
{
    /// <summary>
    /// Checks that a page can start on its own: the app version that the service requires, and the
    /// session's access token.
    /// </summary>
    public class AuthorizationService
    {
        public static AuthorizationService Instance { get; } = new AuthorizationService();

        private ServiceFactory ServiceFactory { get; } = new ServiceFactory();
        private ManagerFactory ManagerFactory { get; } = new ManagerFactory();

        /// <summary>
        /// As the login does: a non-empty URL means a newer version is required, so the stored
        /// tokens are cleared and the update prompt opens that URL.
        /// </summary>
        public async Task CheckAppRequiredUpdateVersion()
        {
            string updateUrl = await ManagerFactory.AppManager.CheckVersion(ServiceFactory.AppService.Version);
            if (!string.IsNullOrEmpty(updateUrl))
            {
                ServiceFactory.InternalStorageService.AccessToken = null;
                ServiceFactory.InternalStorageService.RefreshToken = null;
                await ServiceFactory.DialogService.ShowMessage("Notificació", "Hi ha una nova versió de l'app.", "Acceptar", () =>
                {
                    ServiceFactory.ExternalBrowserService.OpenLink(updateUrl);
                });
            }
        }

        /// <summary>
        /// With a session and a connection, gets a new access token with the refresh token, as
        /// BaseManager does on a 401; a refused refresh signs out.
        /// </summary>
        public async Task CheckAccessTokenUpdate()
        {
            string refreshToken = ServiceFactory.InternalStorageService.RefreshToken;
            if (!string.IsNullOrEmpty(refreshToken) && CrossConnectivity.Current.IsConnected)
            {
                if (await ManagerFactory.AccountManager.Refresh(refreshToken) == null)
                {
                    ServiceFactory.NavigationService.SignOut();
                }
            }
        }
    }
}
