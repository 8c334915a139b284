/*
 * Asks the JocAlTeuCostat/UrlAutenticada route for one string through the inherited GetSingle
 * helper. Besides that route the class holds nothing, and its constructor only forwards the base
 * address.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Avisos;
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class JocAlTeuCostatManager : BaseManager
    {
        #region Constants

        private string requestUriUrlAutenticada = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "JocAlTeuCostat/UrlAutenticada");
        #endregion

        public JocAlTeuCostatManager(string url) : base(url)
        {
        }
        public async Task<string> GetUrlAutenticada()
        { 
            return await GetSingle<string>(requestUriUrlAutenticada);
        }
    }
}
