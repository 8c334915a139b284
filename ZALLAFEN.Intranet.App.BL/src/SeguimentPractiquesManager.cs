using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL
{
    public class SeguimentPractiquesManager : BaseManager
    {
        /// <summary>
        /// Each path is relative to the base Url given to the constructor; the web service
        /// application name is its first segment.
        /// </summary>
        private string requestUriCursList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Curs/List");
        private string requestUriPracticaList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/List");
        private string requestUriPracticaItem = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Item");
        private string requestUriPracticaAnular = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Anular");
        private string requestUriPracticaEnviar = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Enviar");
        private string requestUriInstructorList = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Instructor/List");
        private string requestUriPracticaCreate = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Create");
        private string requestUriCheckHoraPracticaNoRepetidaCurs = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/CheckHoraPracticaNoRepetidaCurs");
        private string requestUriCheckInstructorLliure = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/CheckInstructorLliure");
        private string requestUriPracticaValidar = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Validar");
        private string requestUriPracticaRebutjar = string.Format("{0}/{1}", "ZALLAFEN.Intranet.App.WS", "SeguimentPractiques/Practica/Rebutjar");

        public SeguimentPractiquesManager(string url)
            : base(url)
        {
        }

        /// <summary>
        /// Llista de cursos actuals.
        /// </summary>
        /// <returns></returns>
        public async Task<List<CursSummary>> GetCursList()
        {
            // string.Format gets no arguments here, so a brace added to the literal would throw a
            // FormatException.
            return await GetList<CursSummary>(string.Format(requestUriCursList + "?actuals=true"));
        }

        /// <summary>
        /// Llista de cursos històrics.
        /// </summary>
        /// <returns></returns>
        public async Task<List<CursSummary>> GetCursHistList(string search)
        {
            // The search text is URL-encoded, so a search holding '&' or '#' stays one value.
            return await GetList<CursSummary>(string.Format(requestUriCursList + "?actuals=false&search={0}", Uri.EscapeDataString(search)));
        }

        /// <summary>
        /// Retorna la llista de pràctiques d'un curs
        /// </summary>
        /// <param name="cursId"></param>
        /// <returns></returns>
        public async Task<List<PracticaSummary>> GetPracticaList(Guid cursId)
        {
            // A Guid formats as 32 hex digits with hyphens, which needs no escaping in a query
            // string.
            return await GetList<PracticaSummary>(string.Format(requestUriPracticaList + "?cursId={0}", cursId));
        }

        /// <summary>
        /// Retorna la informació d'una pràctica
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<PracticaEntry> GetPractica(Guid id)
        {
            // Get returns null when no response comes back, and callers must allow for a null
            // PracticaEntry.
            return await Get<PracticaEntry>(string.Format(requestUriPracticaItem + "?id={0}", id));
        }

        /// <summary>
        /// Anula la pràctica.
        /// </summary>
        /// <param name="id"></param>
        public async Task<bool> AnularPractica(Guid id, string motiu)
        {
            AnularPracticaRequest request = new AnularPracticaRequest()
            {
                Id = id,
                Motiu = motiu
            };

            // The parameter name "request" is passed on but never read by Post; the body is only
            // the JSON of the request object.
            return await Post<AnularPracticaRequest, bool>(requestUriPracticaAnular, "request", request);
        }

        /// <summary>
        /// Validacio de la pràctica.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="comentaris"></param>
        public async Task<bool> ValidarPractica(Guid id, string comentaris)
        {
            ValidarPracticaRequest request = new ValidarPracticaRequest()
            {
                Id = id,
                Comentaris = comentaris
            };

            // Whether the validation was accepted is the bool in the service's JSON reply; false
            // also comes back when there is no response.
            return await Post<ValidarPracticaRequest, bool>(requestUriPracticaValidar, "request", request);
        }
        /// <summary>
        /// Rebuig de la pràctica.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="comentaris"></param>
        public async Task<bool> RebutjarPractica(Guid id, string comentaris)
        {
            // Rejection sends the same request type as validation; only the endpoint differs.
            ValidarPracticaRequest request = new ValidarPracticaRequest()
            {
                Id = id,
                Comentaris = comentaris
            };

            // A false result does not tell a rejected call apart from a failed connection.
            return await Post<ValidarPracticaRequest, bool>(requestUriPracticaRebutjar, "request", request);
        }

        /// <summary>
        /// Enviar la pràctica a revisió.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="InstructorId"></param>
        /// <param name="dataIniciReal"></param>
        /// <param name="dataFiReal"></param>
        /// <param name="tasques"></param>
        /// <param name="observacions"></param>
        public async Task<bool> EnviarPractica(Guid id, Guid InstructorId, DateTime dataIniciReal, DateTime dataFiReal, string tasques, string observacions)
        {
            // The real start and end times are sent as given, with no check that the start comes
            // before the end.
            EnviarPracticaRequest request = new EnviarPracticaRequest()
            {
                Id = id,
                InstructorId = InstructorId,
                DataIniciReal = dataIniciReal,
                DataFiReal = dataFiReal,
                Tasques = tasques,
                Observacions = observacions
            };

            return await Post<EnviarPracticaRequest, bool>(requestUriPracticaEnviar, "request", request);
        }

        /// <summary>
        /// Retorna la llista d'instructors.
        /// </summary>
        /// <param name="cursId"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<List<InstructorEntry>> GetInstructorList(Guid cursId, DateTime data)
        {
            // The date is turned into text by TextUtility.DateToString, so its format has to match
            // what the service parses.
            return await GetList<InstructorEntry>(string.Format(requestUriInstructorList + "?cursId={0}&data={1}", cursId, Utils.TextUtility.DateToString(data)));
        }


        /// <summary>
        /// Creació d'una nova practica
        /// </summary>
        /// <param name="cursId"></param>
        /// <param name="InstructorId"></param>
        /// <param name="dataInici"></param>
        /// <param name="dataFi"></param>
        /// <returns></returns>
        public async Task<bool> NovaPractica(Guid cursId, Guid InstructorId, DateTime dataInici, DateTime dataFi)
        {
            // DataInici and DataFi are serialised by Json.NET with its default DateTime handling.
            NovaPracticaRequest request = new NovaPracticaRequest()
            {
                CursId = cursId,
                InstructorId = InstructorId,
                DataInici = dataInici,
                DataFi = dataFi
            };

            return await Post<NovaPracticaRequest, bool>(requestUriPracticaCreate, "request", request);
        }

        /// <summary>
        /// Check de si l'horari de la practica no es solapa amb la practica d'un altre instructor del mateix curs.
        /// No es te en compte les himself.
        /// </summary>
        /// <param name="cursId"></param>
        /// <param name="InstructorId"></param>
        /// <param name="dataInici"></param>
        /// <param name="dataFi"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool?> CheckHoraPracticaNoRepetidaCurs(Guid cursId, Guid InstructorId, DateTime dataInici, DateTime dataFi, Guid? id)
        {
            // Id is null for a new practice, and it is serialised as JSON null.
            PracticaRequest request = new PracticaRequest()
            {
                Id = id,
                CursId = cursId,
                InstructorId = InstructorId,
                DataInici = dataInici,
                DataFi = dataFi
            };

            // A missing response gives default(bool), so this check reports false rather than
            // null.
            var result = await Post<PracticaRequest, bool>(requestUriCheckHoraPracticaNoRepetidaCurs, "request", request);

            // The result is never null even though the type is bool?; callers cannot tell a failed
            // call from a negative check.
            return new bool?(result);
        }

        /// <summary>
        /// Check de si l'horari de la practica no es solapa amb la practica d'un altre instructor del mateix curs.
        /// Also check de si el torn sol·licitat està disponible.
        /// No es te en compte les himself.
        /// </summary>
        /// <param name="cursId"></param>
        /// <param name="InstructorId"></param>
        /// <param name="dataInici"></param>
        /// <param name="dataFi"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool?> CheckInstructorLliure(Guid cursId, Guid InstructorId, DateTime dataInici, DateTime dataFi, Guid? id, string CodiTorn)
        {
            // Unlike CheckHoraPracticaNoRepetidaCurs, this check also sends the shift code in
            // TornCodi.
            PracticaRequest request = new PracticaRequest()
            {
                Id = id,
                CursId = cursId,
                InstructorId = InstructorId,
                DataInici = dataInici,
                DataFi = dataFi,
                TornCodi = CodiTorn
            };

            var result = await Post<PracticaRequest, bool>(requestUriCheckInstructorLliure, "request", request);

            // As above, a failed call also comes out as false, never null.
            return new bool?(result);
        }
    }
}
