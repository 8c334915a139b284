using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;
using Newtonsoft.Json;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using System.Net.Http;

namespace ZALLAFEN.Intranet.App.BL.Manager {
    /// <summary>
    /// Manager que conté tot el relacionat amb les dades
    /// </summary>
    public class DadesManager : BaseManager
    {
            #region Privades

            #region Dades

            /// <summary>
            /// Request de les dades personals
            /// </summary>
            private string requestUriMyInfo = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/MyInfo");

            /// <summary>
            /// Request dels anys de nomines
            /// </summary>
            private string requestUriYears = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/Nomina/Years");

            /// <summary>
            /// Request de nomines de treballs no presencials
            /// </summary>
            private string requestUriTreballsNoPresencialsYears = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/TreballNoPresencial/Years");

            /// <summary>
            /// Request de nomines de treballs no presencials per trimestre
            /// </summary>
            private string requestUriTreballsNoPresencialsTrimestre = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/TreballNoPresencial/Trim");

            /// <summary>
            /// Request de nomines de treballs no presencials descarregar
            /// </summary>
            private string requestUriTreballNoPresencial = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/TreballNoPresencial");

            /// <summary>
            /// Request de la llista de nomines
            /// </summary>
            private string requestUriList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/Nomina/List");

            /// <summary>
            /// Request de nomines
            /// </summary>
            private string requestUriNomina = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/Nomina");

            /// <summary>
            /// Request de IRPF
            /// </summary>
            private string requestUriIrpf = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/IRPF");

            /// <summary>
            /// Request de Formacio
            /// </summary>
            private string requestUriFormacio = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/Formacio");

            /// <summary>
            /// Request de ConfirmacioIRPF
            /// </summary>
            private string requestUriConfirmacioIRPF = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/ConfirmacioIRPF");

            /// <summary>
            /// Request de Certificat de Desplaçament
            /// </summary>
            private string requestUriCertificatDesplacament = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/CertificatDesplacament");

            /// <summary>
            /// Request de Resultats COVID19
            /// </summary>
            private string requestUriResultatsCOVID19 = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/ResultatsCOVID19");

            /// <summary>
            /// Request de Albará Uniformitat
            /// </summary>
            private string requestUriAlbaraUniformitat = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/AlbaraUniformitat");

            /// <summary>
            /// Request de distribucioHores
            /// </summary>
            private string requestUriDistribucioHoresYears = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/DistribucioHores/Years");

            /// <summary>
            /// Request de distribucioHores mesos
            /// </summary>
            private string requestUriDistribucioHoresMonths = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/DistribucioHores/Months");

            /// <summary>
            /// Request de distribucioHores descarregar
            /// </summary>
            private string requestUriDistribucioHores = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "Dades/DistribucioHores");

            #endregion Dades
            #endregion Privades
        #region Constructor

        /// <summary>
        /// Constructor per defecte
        /// </summary>
        public DadesManager(string url) : base(url) { }

        #endregion Constructor

        #region Dades

        /// <summary>
        /// Obté les dades personals de l'usuari
        /// </summary>
        public async Task<MyInfo> GetMyInfo()
        {
            // Every request path is relative and starts with the web service segment, so the base
            // URL passed to the constructor must end where that segment belongs; results come from
            // the inherited GetSingle, GetList and GetFile helpers.
            return await GetSingle<MyInfo>(requestUriMyInfo);
        }
        /// <summary>
        /// Obté els anys de les nomines de l'usuari
        /// </summary>
        public async Task<List<int>> GetAnys()
        {
            // The years come back as whatever list the service returns; this method does no
            // sorting, no dedup and no empty check, so callers must handle an empty list
            // themselves.
            return await GetList<int>(requestUriYears);
        }

        /// <summary>
        /// Obté els anys de les nomines de treballs no presencials de l'usuari
        /// </summary>
        public async Task<List<int>> GetAnysTreballsNoPresencials()
        {
            // These years are a separate list from the payroll years and may differ from them, so
            // the two must not be used interchangeably.
            return await GetList<int>(requestUriTreballsNoPresencialsYears);
        }

        /// <summary>
        /// Obté els trimestres de les nomines de treballs no presencials de l'usuari
        /// </summary>
        public async Task<List<string>> GetTrimestresTreballsNoPresencials(int any)
        {
            // The quarter labels are strings chosen by the service; pass them back unchanged to
            // GetPdfTreballNoPresecial rather than rebuilding them.
            return await GetList<string>(string.Format("{0}?any={1}", requestUriTreballsNoPresencialsTrimestre, any));
        }

        /// <summary>
        /// Obté el pdf de la nomina de treball no presencial
        /// </summary>
        public async Task<byte[]> GetPdfTreballNoPresecial(int any, string trimestre)
        {
            // The quarter goes into the query string unescaped, so a value with spaces, '&' or '='
            // would change the request; for any=2021 and trimestre "1T" the query is
            // "?any=2021&trimestre=1T".
            return await GetFile(string.Format("{0}?any={1}&trimestre={2}", requestUriTreballNoPresencial, any, trimestre));
        }

        /// <summary>
        /// Obté les nomines de l'usuari
        /// </summary>
        public async Task<List<Nomina>> GetNomines(int any)
        {
            // The year is sent as given with no range check; an out-of-range year is left for the
            // service to answer.
            return await GetList<Nomina>(string.Format("{0}?any={1}", requestUriList, any));
        }

        /// <summary>
        /// Obté el pdf de la nomina
        /// </summary>
        public async Task<byte[]> GetNomina(int mes, int any)
        {
            // Month comes before year in this query, unlike the other endpoints, which send the
            // year first; for mes=3 and any=2022 the query is "?mes=3&any=2022".
            return await GetFile(string.Format("{0}?mes={1}&any={2}", requestUriNomina, mes, any));
        }

        /// <summary>
        /// Obté el pdf de la IRPF
        /// </summary>
        public async Task<byte[]> GetIRPF(int any)
        {
            return await GetFile(string.Format("{0}?any={1}", requestUriIrpf, any));
        }

        /// <summary>
        /// Obté el pdf de la formacio de l'usuari
        /// </summary>
        public async Task<byte[]> GetFormacio()
        {
            // These single-document endpoints take no parameters, so the current user is
            // identified only by whatever the base manager sends with each request.
            return await GetFile(requestUriFormacio);
        }

        /// <summary>
        /// Obté el pdf de la ConfirmacioIRPF de l'usuari
        /// </summary>
        public async Task<byte[]> GetConfirmacioIRPF()
        {
            return await GetFile(requestUriConfirmacioIRPF);
        }

        /// <summary>
        /// Obté el pdf del Certificat de Desplaçament de l'usuari
        /// </summary>
        public async Task<byte[]> GetCertificatDesplacament()
        {
            return await GetFile(requestUriCertificatDesplacament);
        }

        /// <summary>
        /// Obté el pdf de Resultats COVID19 de l'usuari
        /// </summary>
        public async Task<byte[]> GetResultatsCOVID19()
        {
            return await GetFile(requestUriResultatsCOVID19);
        }

        /// <summary>
        /// Obté el pdf de Albará Uniformitat
        /// </summary>
        public async Task<byte[]> GetAlbaraUniformitat()
        {
            return await GetFile(requestUriAlbaraUniformitat);
        }

        /// <summary>
        /// Obté els anys de la distribució d'hores de l'usuari
        /// </summary>
        public async Task<List<int>> GetAnysDistribucioHores()
        {
            return await GetList<int>(requestUriDistribucioHoresYears);
        }

        /// <summary>
        /// Obté els mesos de la distribució d'hores de l'usuari
        /// </summary>
        public async Task<List<string>> GetMesosDistribucioHores(int any)
        {
            // Months come back as strings, not numbers, and must be passed back as-is to
            // GetPdfDistribucioHores.
            return await GetList<string>(string.Format("{0}?any={1}", requestUriDistribucioHoresMonths, any));
        }

        /// <summary>
        /// Obté el pdf de la distribució d'hores
        /// </summary>
        public async Task<byte[]> GetPdfDistribucioHores(int any, string mes)
        {
            // The month is inserted unescaped, just like the quarter in GetPdfTreballNoPresecial,
            // so its value must be safe to place in a query string.
            return await GetFile(string.Format("{0}?any={1}&mes={2}", requestUriDistribucioHores, any, mes));
        }

        #endregion Dades
    }
}
