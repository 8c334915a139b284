/*
 * Asks the service for an authenticated URL as a string, with no parameters, through the inherited
 * GetSingle on the "PlaAccessos/UrlAutenticada" path.
 */
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class PlaAccessosManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriUrlAutenticada = string.Format("{0}/{1}", SERVICE, "PlaAccessos/UrlAutenticada");
        
        public PlaAccessosManager(string url)
            :base(url)
        {
        }

        public async Task<string> GetUrlAutenticada()
        {
            return await GetSingle<string>(requestUriUrlAutenticada);
        }
    }
}
