/*
 * Feeds the shared request list with the saved requests followed by those waiting for approval,
 * fetched in two calls one after the other. A null from either call adds nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// The requests still to send and those waiting for approval.
    /// </summary>
    public class TramitsPendentsViewModel : TramitsListViewModel
    {
        public TramitsPendentsViewModel() : base(Constants.TramitsPendents, Constant.App.Page.TramitsPendents)
        {
        }

        protected override async Task<List<TramitEntrySummary>> GetTramits()
        {
            var tramits = new List<TramitEntrySummary>();
            // The order of these two calls does not set the display order, because the base list
            // re-sorts by creation date.
            tramits.AddRange(await ManagerFactory.TramitsManager.GetList(EstatTramit.Guardat) ?? new List<TramitEntrySummary>());
            tramits.AddRange(await ManagerFactory.TramitsManager.GetList(EstatTramit.PendentAprovacio) ?? new List<TramitEntrySummary>());
            return tramits;
        }
    }
}
