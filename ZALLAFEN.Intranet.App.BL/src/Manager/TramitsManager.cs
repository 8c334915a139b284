/*
 * Talks to the Tramits endpoints of the service: saving a tramit or saving and sending it, listing
 * by state, counting, reading a tramit by id in a general form or in one of several type-specific
 * forms, downloading attached documents as bytes, and reading descriptions and help texts. Each
 * method builds a relative path under the SERVICE prefix, adds its query values and passes it to
 * an inherited helper: Post for the two saves, GetFile for documents, GetList for the list and
 * GetSingle for the rest. GetTipusTramitValue is the only public member that works locally without
 * a request.
 */
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class TramitsManager : BaseManager
    {

        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriSave = string.Format("{0}/{1}", SERVICE, "Tramits/Save");
        private string requestUriSaveSend = string.Format("{0}/{1}", SERVICE, "Tramits/SaveSend");
        private string requestUriList = string.Format("{0}/{1}", SERVICE, "Tramits/List");
        private string requestUriItem = string.Format("{0}/{1}", SERVICE, "Tramits/Item");
        private string requestUriItemUlleres = string.Format("{0}/{1}", SERVICE, "Tramits/Item/Ulleres");
        private string requestUriItemConciliacio = string.Format("{0}/{1}", SERVICE, "Tramits/Item/Conciliacio");
        private string requestUriItemCertificatsDocumentacio = string.Format("{0}/{1}", SERVICE, "Tramits/Item/CertificatsDocumentacio");
        private string requestUriItemPassi = string.Format("{0}/{1}", SERVICE, "Tramits/Item/Passi");
        private string requestUriItemEnviamentJustificants = string.Format("{0}/{1}", SERVICE, "Tramits/Item/EnviamentJustificants");
        private string requestUriItemAvancamentNomina = string.Format("{0}/{1}", SERVICE, "Tramits/Item/AvancamentNomina");
        private string requestUriItemPermisMatrimonial = string.Format("{0}/{1}", SERVICE, "Tramits/Item/PermisMatrimonial");
        private string requestUriCount = string.Format("{0}/{1}", SERVICE, "Tramits/Count");
        private string requestUriDocument = string.Format("{0}/{1}", SERVICE, "Tramits/Document");
        private string requestUriDocumentMedic = string.Format("{0}/{1}", SERVICE, "Tramits/DocumentMedic");
        private string requestUriDocumentAprovadorConciliacio = string.Format("{0}/{1}", SERVICE, "Tramits/DocumentAprovadorConciliacio");
        private string requestUriDescripcions = string.Format("{0}/{1}", SERVICE, "Tramits/Descripcions");
        private string requestListSubtramits = string.Format("{0}/{1}", SERVICE, "Tramits/ListSubtramits");
        private string requestUriInformacio = string.Format("{0}/{1}", SERVICE, "Tramits/Informacio/Text");
        private string requestUriInformacioConciliacio = string.Format("{0}/{1}", SERVICE, "Tramits/Informacio/Conciliacio/Text");

        public TramitsManager(string url)
            : base(url)
        {
        }
        
        /// <summary>
        /// Posts the TramitRequest under the name "tramit" and returns the string the service
        /// answers with; SaveSendTramit differs only by its path.
        /// </summary>
        public async Task<string> SaveTramit(TramitRequest tramit)
        {
            return await Post<TramitRequest, string>(requestUriSave, "tramit", tramit);
        }

        public async Task<string> SaveSendTramit(TramitRequest tramit)
        {
            return await Post<TramitRequest, string>(requestUriSaveSend, "tramit", tramit);
        }

        /// <summary>
        /// With no argument estat is default(EstatTramit), the enum value 0, and the cast to int
        /// puts the number in the query, so the call asks for "?Estat=0".
        /// </summary>
        public async Task<List<TramitEntrySummary>> GetList(Models.Tramits.EstatTramit estat = default(Models.Tramits.EstatTramit))
        {
            return await GetList<TramitEntrySummary>(string.Format("{0}?Estat={1}", requestUriList, (int)estat));
        }

        public async Task<byte[]> GetDocument(string id)
        {
            return await GetFile(string.Format("{0}?id={1}", requestUriDocument, Encode(id)));
        }

        public async Task<byte[]> GetDocumentMedic(string id)
        {
            return await GetFile(string.Format("{0}?id={1}", requestUriDocumentMedic, Encode(id)));
        }

        /// <summary>
        /// id and idAccio are escaped separately, so a value containing "&amp;" cannot create a
        /// further parameter.
        /// </summary>
        public async Task<byte[]> GetDocumentAprovadorConciliacio(string id, string idAccio)
        {
            return await GetFile(string.Format("{0}?id={1}&idAccio={2}", requestUriDocumentAprovadorConciliacio, Encode(id), Encode(idAccio)));
        }

        public async Task<TramitEntry> GetTramit(Guid id)
        {
            return await GetSingle<TramitEntry>(string.Format("{0}?id={1}", requestUriItem, id));
        }

        public async Task<TramitEntryCertificats> GetTramitCertificats(Guid id)
        {
            return await GetSingle<TramitEntryCertificats>(string.Format("{0}?id={1}", requestUriItemCertificatsDocumentacio, id));
        }

        public async Task<TramitEntryPassi> GetTramitPassi(Guid id)
        {
            return await GetSingle<TramitEntryPassi>(string.Format("{0}?id={1}", requestUriItemPassi, id));
        }

        public async Task<TramitEntryEnviamentJustificants> GetTramitEnviamentJustificants(Guid id)
        {
            return await GetSingle<TramitEntryEnviamentJustificants>(string.Format("{0}?id={1}", requestUriItemEnviamentJustificants, id));
        }

        public async Task<TramitEntryUlleres> GetTramitUlleres(Guid id)
        {
            return await GetSingle<TramitEntryUlleres>(string.Format("{0}?id={1}", requestUriItemUlleres, id));
        }

        /// <summary>
        /// Unlike the other item reads, any failure other than ExceptionUnauthorized yields null,
        /// so callers must check for null; the unauthorized case still propagates.
        /// </summary>
        public async Task<TramitEntryConciliacio> GetTramitConciliacio(Guid id)
        {
            try
            {
                return await GetSingle<TramitEntryConciliacio>(string.Format("{0}?id={1}", requestUriItemConciliacio, id));
            }
            catch (ExceptionUnauthorized)
            {
                // "throw;" rethrows the same exception with its stack trace. This clause must stay
                // above catch (Exception), as C# rejects a general catch placed before a more
                // specific one.
                throw;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<List<SubtramitEntry>> GetListSubtramits()
        {
            // Read as a single List object through GetSingle rather than GetList; string.Format
            // with only "{0}" returns the path unchanged.
            return await GetSingle<List<SubtramitEntry>>(string.Format("{0}", requestListSubtramits));
        }

        public async Task<TramitEntryPermisMatrimonial> GetTramitPermisMatrimonial(Guid id)
        {
            return await GetSingle<TramitEntryPermisMatrimonial>(string.Format("{0}?id={1}", requestUriItemPermisMatrimonial, id));
        }

        public async Task<TramitEntryAvancamentNomina> GetTramitAvancamentNomina(Guid id)
        {
            return await GetSingle<TramitEntryAvancamentNomina>(string.Format("{0}?id={1}", requestUriItemAvancamentNomina, id));
        }

        public async Task<Dictionary<int, string>> GetDescripcions()
        {
            return await GetSingle<Dictionary<int, string>>(requestUriDescripcions);
        }

        public async Task<int> Count()
        {
            // string.Format with no arguments returns the format string itself, so the path is
            // used as is.
            return await GetSingle<int>(string.Format(requestUriCount));
        }

        public async Task<string> Informacio(Models.Tramits.TipusTramit tipus)
        {
            // The enum is formatted by name, not number, e.g. TipusTramit.Varis gives
            // "?tipus=Varis", unlike GetList which casts its enum to int.
            return await GetSingle<string>(string.Format("{0}?tipus={1}", requestUriInformacio, tipus));
        }

        public async Task<string> InformacioConciliacio(string idSubtramit)
        {
            return await GetSingle<string>(string.Format("{0}?idSubtramit={1}", requestUriInformacioConciliacio, Encode(idSubtramit)));
        }

        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Maps a type name to its enum number; Enum.Parse is case-sensitive here and also accepts
        /// a numeric string, e.g. "Varis" gives the value of Varis and "5" gives 5 even if no
        /// member has it. Null, empty or unknown names throw inside Parse, and the bare catch turns
        /// every such failure into the Varis value.
        /// </summary>
        public int GetTipusTramitValue(string TipusTramit)
        {
            try
            {
                return (int)Enum.Parse(typeof(Models.Tramits.TipusTramit), TipusTramit);
            }
            catch
            {
                return (int)Models.Tramits.TipusTramit.Varis;
            }
        }
    }
}
