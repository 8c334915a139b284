/*
 * Fetches one string from the CorreuCorporatiu/UrlCorreu route through the inherited GetSingle
 * helper. Besides that route the class holds nothing, and its constructor only passes the base
 * address on to BaseManager.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Avisos;
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class CorreuCorporatiuManager : BaseManager
    {
        #region Constants

        private string requestUriUrlCorreu = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "CorreuCorporatiu/UrlCorreu");

        #endregion

        public CorreuCorporatiuManager(string url) : base(url)
        {
        }
        public async Task<string> GetUrlCorreu()
        { 
            return await GetSingle<string>(requestUriUrlCorreu);
        }
    }
}
