/*
 * Exposes the on-call roster routes of the web service as typed calls built on the BaseManager
 * helpers. The filtered roster list is sent as a POST body, a single entry is fetched by id in the
 * query string, and the area and team names come back as plain string lists.
 */
using ZALLAFEN.Intranet.App.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    /// <summary>
    /// On-call roster calls: list by filter, single entry, areas and teams.
    /// </summary>
    public class GuardiesManager : BaseManager
    {
        #region Constants

        /// <summary>
        /// Each route is the service prefix joined to a Guardies path, for example
        /// "ZALLAFEN.Intranet.App.WS/Guardies/List".
        /// </summary>
        private string requestUriGuardiesList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Guardies/List");
        private string requestUriGuardiesItem = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Guardies/Item");
        private string requestUriArees = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Guardies/Arees");
        private string requestUriEquips = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Guardies/Equips");

        #endregion

        public GuardiesManager(string url) : base(url)
        {
        }

        internal async Task<List<GuardiaEntrySummary>> GetGuardies(bool totes, string equipo, string area, DateTime date)
        {
            // The arguments are copied into a GuardiesFilter, whose date field is named Data, and
            // sent as the "filter" body.
            GuardiesFilter filter = new GuardiesFilter()
            {
                Totes = totes,
                Area = area,
                Equipo = equipo,
                Data = date
            };

            // This is the only call here that posts a body; the others are GETs through GetList or
            // GetSingle.
            return await Post<GuardiesFilter, List<GuardiaEntrySummary>>(requestUriGuardiesList, "filter", filter);
        }

        internal async Task<List<string>> GetArees()
        {
            return await GetList<string>(requestUriArees);
        }

        internal async Task<GuardiaEntry> GetGuardia(Guid id)
        {
            // This uses the same "?id=" query form as the notice item calls.
            return await GetSingle<GuardiaEntry>(string.Format("{0}?id={1}", requestUriGuardiesItem, id));
        }

        internal async Task<IEnumerable<string>> GetEquipos()
        {
            // The List returned by GetList is exposed only as an IEnumerable, unlike GetArees.
            return await GetList<string>(requestUriEquips);
        }
    }
}
