/*
 * Reads Relator data from the service: the current notices, a filtered history, a single notice by
 * reference and the map of lines. Simple reads use GetList or GetSingle on a fixed path, while the
 * history posts an AvisosFilter body under the name "filter", so the filter needs no query string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models.Relator;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class RelatorManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriAvisosActuals = string.Format("{0}/{1}", SERVICE, "Relator/AvisosActuals");
        private string requestUriAvisosHistoric = string.Format("{0}/{1}", SERVICE, "Relator/AvisosHistorics");
        private string requestUriAvis = string.Format("{0}/{1}", SERVICE, "Relator/AvisPerReferencia");
        private string requestUriLinies = string.Format("{0}/{1}", SERVICE, "Relator/Linies");

        public RelatorManager(string url)
            :base(url)
        {
        }

        /// <summary>
        /// Fetched as one object through GetSingle rather than GetList, so the result is a single
        /// dictionary whose keys map to string arrays.
        /// </summary>
        public async Task<IDictionary<string, string[]>> GetLinies()
        {
            return await GetSingle<IDictionary<string, string[]>>(requestUriLinies);
        }

        public async Task<IEnumerable<AvisSummary>> GetAvisosActuals()
        {
            return await GetList<AvisSummary>(requestUriAvisosActuals);
        }

        public async Task<IEnumerable<AvisSummary>> GetAvisosHistorics(AvisosFilter filter)
        {
            return await Post<AvisosFilter, IEnumerable<AvisSummary>>(requestUriAvisosHistoric, "filter", filter);
        }

        public async Task<AvisEntry> GetAvis(Guid reference)
        {
            // The Guid is formatted in its default form, 32 hex digits in groups of 8-4-4-4-12
            // joined by hyphens, which needs no escaping.
            return await GetSingle<AvisEntry>(string.Format("{0}?referencia={1}", requestUriAvis, reference));
        }
    }
}
