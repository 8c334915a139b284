using System;
using Newtonsoft.Json;

namespace ZALLAFEN.Intranet.App.Models
{
    /// <summary>
    /// One payload for every request type. Only the fields of the chosen TipusTramit are filled;
    /// the rest stay null.
    /// </summary>
    public class TramitRequest
    {

        /// <summary>
        /// Id of an existing request as a string; empty when a new one is created.
        /// </summary>
        public string TramitIDValue { get; set; }

        /// <summary>
        /// No StringEnumConverter here, so enums go out as their numbers; changing a member's value
        /// changes the wire format.
        /// </summary>
        public Tramits.TipusTramit TipusTramit { get; set; }

        public string ComentarisAprovador { get; set; }
        /// <summary>
        /// Not nullable; left unset it is 0, which no EstatTramit member has.
        /// </summary>
        public Tramits.EstatTramit EstatTramit { get; set; }

        public string Observacions { get; set; }

        public TramitRequestDocument[] DocumentsAdjunts { get; set; }

        public Nullable<Tramits.TipusSolicitud> TipusSolicitud { get; set; }

        public string Telefon { get; set; }

        public Nullable<DateTime> Data { get; set; }

        public Nullable<Tramits.TipusPassi> TipusPassi { get; set; }

        public Nullable<Tramits.MotiuSolicitud> MotiuSolicitud { get; set; }

        public Nullable<Tramits.TipusPermis> TipusPermis { get; set; }
        public Nullable<Tramits.TipusJustificant> TipusJustificant { get; set; }


        public string Nom { get; set; }

        public string Cognom1 { get; set; }

        public string Cognom2 { get; set; }

        /// <summary>
        /// Nullable, unlike Quantitat in TramitEntryAvancamentNomina, so it is omitted from types
        /// without an amount.
        /// </summary>
        public Nullable<Decimal> Quantitat { get; set; }
        public Nullable<DateTime> DataIniciConciliacio { get; set; }

        public Nullable<DateTime> DataFinalConciliacio { get; set; }

        public Nullable<DateTime> DataNaixementMenors { get; set; }

        public string DistribucioSetmanesPaternitatMaternitat { get; set; }

        public Nullable<Guid> Subtramit_ConfiguracioCas { get; set; }
        public Nullable<Boolean> ReduccioUniforme { get; set; }

        /// <summary>
        /// The medical set that TipusDocument values 3 and 4 point to.
        /// </summary>
        public TramitRequestDocument[] DocumentsAdjuntsMedics { get; set; }
    }

    /// <summary>
    /// An uploaded file; Document carries the content as a string.
    /// </summary>
    public class TramitRequestDocument
    {
        public string Id { get; set; }

        public string NomDocument { get; set; }

        /// <summary>
        /// Raw int holding a Tramits.TipusDocument value.
        /// </summary>
        public Int32 TipusDocument { get; set; }

        public string Document { get; set; }
    }
    /// <summary>
    /// Enums shared with the server by number, so the numbers must not change.
    /// </summary>
    namespace Tramits
    {

        /// <summary>
        /// Starts at 1, so 0 means "unset".
        /// </summary>
        public enum EstatTramit
        {
            Guardat = 1,
            PendentAprovacio = 2,
            Aprovat = 3,
            Cancelat = 4,
            Impres = 5,
            EnviarEmail = 6
        }

        public enum TipusDocument
        {
            DocumentUsuari = 1,
            DocumentAprovador = 2,
            DocumentAprovadorMedic = 3,
            DocumentUsuariMedic = 4,
        }

        public enum TipusPassi
        {
            Empleat = 1,
            Familiar = 2
        }

        public enum TipusSolicitud
        {
            Documentacio = 1,
            Certificat = 2
        }

        public enum MotiuSolicitud
        {
            Caducitat = 1,
            Deteriorament = 2,
            Perdua = 3,
            FurtORobatori = 4,
            ActualitzacioFotografia = 5
        }

        public enum TipusPermis
        {
            Empleat = 1,
            Familiar = 2
        }
        /// <summary>
        /// The only enum here that starts at 0, so an unset value reads as VisitaMetge.
        /// </summary>
        public enum TipusJustificant
        {
            VisitaMetge = 0,
            NaixementFills = 1,
            VisitaEspecialista = 2,
            TrasllatDomicili = 3,
            MalaltiaFamiliar = 4,
            DefuncioFamiliar = 5,
            ExamenExtern = 6,
            AssistenciaJudicis = 7,
            DeuresCaracterPublic = 8,
            FaltaJustificada = 9,
            PartesBaixaMalaltiaOAccident = 10,
            PartesConfirmacioBaixaMalaltia = 11
        }

        /// <summary>
        /// No member has the number 18; keep the gap so later values stay the same.
        /// </summary>
        public enum TipusTramit
        {
            Varis = 1,
            PeticioUlleres = 2,
            AfiliacioSindical = 3,
            PassiEmpleatOFamiliar = 4,
            PermisPerVisitaMedica = 5,
            TrasllatDomicili = 6,
            /// <summary>
            /// The identifier contains a non-ASCII letter; ToString and the JSON name keep it.
            /// </summary>
            PlaçaVacant = 7,
            ReduccioJornada = 8,
            PermisMaternitat = 9,
            PermisMatrimonial = 10,
            RevisioEscalafo = 11,
            ReclamacioNomina = 12,
            Certificat = 13,
            Adhesio = 14,
            AvancamentNomina = 15,
            Forfaits = 16,
            RebujNomina = 17,
            AjudaEstudis = 19,
            RetornAjustosJornada = 20,
            EnviamentJustificants = 21,
            Conciliacio = 22
        }

        public static class TramitsDescripcio
        {
        /// <summary>
        /// Retorna la descripció del tipus del tramit
        /// </summary>
        /// <param name="TipusTramit">Tipus del tramit</param>
        /// <returns>Descripció del tipus del tramit</returns>
        public static string GetDescripcioTramit(TipusTramit TipusTramit)
        {
            // Only two types have custom text; the others fall back to the enum name, e.g.
            // "AvancamentNomina".
            switch (TipusTramit)
            {
                case TipusTramit.PeticioUlleres:
                    return "petició d'ulleres";
                case TipusTramit.RebujNomina:
                    return "full de salari";
                default:
                    return TipusTramit.ToString();
            }
        }

        /// <summary>
        /// Retorna la descripció de l'estat del tràmit
        /// </summary>
        /// <param name="estatTramit">Estat del tràmit</param>
        /// <returns>Descripció de l'estat del tràmit</returns>
        public static string GetDescripcioEstatTramit(EstatTramit estatTramit)
        {

            // Only PendentAprovacio has custom text; the others show the enum name.
            switch (estatTramit)
            {
                case EstatTramit.PendentAprovacio:
                    return "Pendent d'Aprovació";
                default:
                    return estatTramit.ToString();
            }
        }
        }
    }
}
