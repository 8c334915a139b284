/*
 * Client for the app-level routes of the web service: the menu, a version check and the Dominios
 * list. Each public method builds a relative route from one of the private fields and hands it to
 * an inherited BaseManager helper, whose awaited result it returns unchanged.
 */
using ZALLAFEN.Intranet.App.Models.Menu;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class AppManager : BaseManager
    {
        #region Constants

        /// <summary>
        /// Each route is the service prefix plus a path, giving for example
        /// "ZALLAFEN.Intranet.App.WS/App/Menu".
        /// </summary>
        private string requestUriMenu = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "App/Menu");
        private string requestUriVersion = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "App/Version");
        private string requestAppDominios = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "App/Dominios");

        #endregion Constants

        public AppManager(string url) : base(url)
        {

        }

        public async Task<IEnumerable<MenuOption>> GetMenuOptions()
        {
            return await GetList<MenuOption>(requestUriMenu);
        }

        public async Task<string> CheckVersion(string version)
        {
            // The version string goes in exactly as given after ?version=, so "2.1" yields the
            // Version route followed by ?version=2.1.
            return await GetSingle<string>(string.Format("{0}?version={1}", requestUriVersion, version));
        }

        public async Task<string[]> GetAppDominios()
        {
            // Dominios arrive as one string array through GetSingle, not as a list through
            // GetList.
            return await GetSingle<string[]>(requestAppDominios);
        }
    }
}
