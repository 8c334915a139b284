/*
 * Feeds the shared request list with every request of the user, whatever its state, and names the
 * history page for navigation and page tracking.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Every request of the user, whatever its state.
    /// </summary>
    public class TramitsHistoricViewModel : TramitsListViewModel
    {
        public TramitsHistoricViewModel() : base(Constants.TramitsHistoric, Constant.App.Page.TramitsHistoric)
        {
        }

        protected override async Task<List<TramitEntrySummary>> GetTramits()
        {
            return await ManagerFactory.TramitsManager.GetList();
        }
    }
}
