/*
 * Wraps each Avisos route in one async method. Calls on a single entry append its Guid as an id
 * query value, while the list, count, pending and bulk calls send the bare route. The result shape
 * picks the inherited helper: GetList for collections, GetSingle for one value, GetFile for raw
 * bytes, and Get when nothing comes back. This class adds no state beyond the route strings, so
 * its calls can be made in any order.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Avisos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    /// <summary>
    /// Notice calls; every route shares the service prefix, as in
    /// "ZALLAFEN.Intranet.App.WS/Avisos/List".
    /// </summary>
    public class AvisosManager : BaseManager
    {
        #region Constants

        private string requestUriList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/List");
        private string requestUriItem = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Item");
        private string requestUriFitxer = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Fitxer");
        private string requestUriMetadata = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Metadata");
        private string requestUriCount = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Count");
        private string requestUriDelete = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Delete");
        private string requestUriAccept = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Accept");
        /// <summary>
        /// Delete/All extends the Delete path but takes no id, so the bulk route differs from the
        /// single-entry route only by its suffix.
        /// </summary>
        private string requestUriDeleteAll = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Delete/All");
        private string requestUriReadAll = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Read/All");
        private string requestUriDocuments = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Documents");
        private string requestUriPending = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Avisos/Pending");

        #endregion

        public AvisosManager(string url) : base(url)
        {
        }

        public async Task<List<AvisSummary>> GetList()
        {
            return await GetList<AvisSummary>(requestUriList);
        }

        public async Task<AvisEntry> GetAvis(Guid id)
        {
            // A Guid formats in its default hyphenated hex form, for example
            // id=3f2504e0-4f89-11d3-9a0c-0305e82c3301, so the query holds only hex digits and
            // hyphens.
            return await GetSingle<AvisEntry>(string.Format("{0}?id={1}", requestUriItem, id));
        }

        public async Task<byte[]> GetFitxer(Guid id)
        {
            // Goes through GetFile rather than GetSingle, so the Fitxer comes back as raw bytes
            // rather than as a typed value.
            return await GetFile(string.Format("{0}?id={1}", requestUriFitxer, id));
        }

        public async Task<string> GetMetadata(Guid id)
        {
            return await GetSingle<string>(string.Format("{0}?id={1}", requestUriMetadata, id));
        }

        public async Task<bool> DeleteAvis(Guid id)
        {
            // Delete and Accept both report their outcome as the bool the service returns for that
            // id.
            return await GetSingle<bool>(string.Format("{0}?id={1}", requestUriDelete, id));
        }

        public async Task<bool> AcceptAvis(Guid id)
        {
            return await GetSingle<bool>(string.Format("{0}?id={1}", requestUriAccept, id));
        }

        public async Task DeleteAllAvisos()
        {
            // The bulk calls use the untyped Get, so callers learn only that the request
            // completed, with no count or flag back.
            await Get(requestUriDeleteAll);
        }

        public async Task ReadAllAvisos()
        {
            await Get(requestUriReadAll);
        }

        /// <summary>
        /// Internal, unlike the other calls, so only code in this assembly can fetch the Document
        /// list.
        /// </summary>
        internal async Task<List<Document>> GetDocuments()
        {
            return await GetList<Document>(requestUriDocuments);
        }

        public async Task<int> Count()
        {
            return await GetSingle<int>(requestUriCount);
        }

        public async Task<List<Guid>> GetPending()
        {
            return await GetList<Guid>(requestUriPending);
        }
    }
}
