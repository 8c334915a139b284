/*
 * Downloads one document as raw bytes: the string id is appended as an id query value to the
 * Documents/Item route, exactly as given, and the request goes through the inherited GetFile
 * helper.
 */
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.Avisos;
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class DocumentsManager : BaseManager
    {
        #region Constants

        private string requestUriItem = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Documents/Item");

        #endregion

        public DocumentsManager(string url) : base(url)
        {
        }

        public async Task<byte[]> GetDocument(string id)
        {
            return await GetFile(string.Format("{0}?id={1}", requestUriItem, id));
        }
    }
}
