/*
 * Builds the web service paths for the staff directory and reads them through the base class:
 * GetList fetches every summary entry, and GetEntry fetches one person's entry by user name in the
 * query string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL
{
    /// <summary>
    /// Reads the staff phone directory and one person's contact details.
    /// </summary>
    public class DirectoriManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriList = string.Format("{0}/{1}", SERVICE, "Directori/List");
        private string requestUriItem = string.Format("{0}/{1}", SERVICE, "Directori/Item");

        public DirectoriManager(string url)
            : base(url)
        {
        }

        public async Task<List<DirectoryEntrySummary>> GetList()
        {
            return await GetList<DirectoryEntrySummary>(requestUriList);
        }

        public async Task<DirectoryEntry> GetEntry(string usuari)
        {
            // A null user becomes an empty value, because EscapeDataString throws on null.
            // Escaping turns characters such as spaces or & into percent codes so they can't split
            // the query.
            return await GetSingle<DirectoryEntry>(string.Format("{0}?usuari={1}", requestUriItem, Uri.EscapeDataString(usuari ?? string.Empty)));
        }
    }
}
