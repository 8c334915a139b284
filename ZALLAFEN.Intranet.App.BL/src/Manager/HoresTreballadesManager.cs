/*
 * Reads HoresTreballades data in two steps. GetYears returns the list of year numbers the service
 * offers, and GetHoresTreballades fetches the file for one year as raw bytes. Both go through
 * inherited BaseManager helpers.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Avisos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class HoresTreballadesManager : BaseManager
    {
        #region Constants

        private string requestUriFile = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "HoresTreballades/File");
        private string requestUriYears = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "HoresTreballades/Years");

        #endregion
        public HoresTreballadesManager(string url) : base(url)
        {
        }

        public async Task<List<int>> GetYears()
        {
            return await GetList<int>(requestUriYears);
        }

        public async Task<byte[]> GetHoresTreballades(int year)
        {
            // The int year is written as a plain number after ?year= on the File route.
            return await GetFile(string.Format("{0}?year={1}", requestUriFile, year));
        }
    }
}
