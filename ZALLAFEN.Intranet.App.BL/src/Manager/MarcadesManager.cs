/*
 * Fetches lists of DateTime values from the Marcades routes: one call for a chosen day and one for
 * today.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Marcades;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class MarcadesManager : BaseManager
    {
        #region Constants

        private string requestUriToday = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Marcades/Today");
        private string requestUriDay = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Marcades/Day");

        #endregion

        public MarcadesManager(string url) : base(url)
        {
        }

        public async Task<IEnumerable<DateTime>> GetMarcadesDay(DateTime date)
        {
            MarcadesFilter filter = new MarcadesFilter()
            {
                Date = date
            };
            
            // The day query wraps the date in a MarcadesFilter and passes it to Post under the
            // name "filter", while the today query takes no input and uses a plain Get.
            return await Post<MarcadesFilter, IEnumerable<DateTime>>(requestUriDay, "filter", filter);
        }

        public async Task<IEnumerable<DateTime>> GetMarcadesToday()
        {
            return await Get<IEnumerable<DateTime>>(requestUriToday);
        }
    }
}
