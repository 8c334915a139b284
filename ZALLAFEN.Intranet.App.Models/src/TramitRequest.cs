/*
 * One request shape for creating or updating any kind of tramit. The Tramits enums set the kind
 * and state, and most other fields are nullable, so a field not given stays null. The
 * kind-specific fields mirror the TramitEntry subclasses: Quantitat, the Conciliacio dates and
 * case Guid, and the Passi names. Attachments are TramitRequestDocument items that carry their
 * content as a string.
 */
using System;
using Newtonsoft.Json;

namespace ZALLAFEN.Intranet.App.Models
{
    public class TramitRequest
    {

        public string TramitIDValue { get; set; }

        public Tramits.TipusTramit TipusTramit { get; set; }

        public string ComentarisAprovador { get; set; }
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
        /// Nullable here although TramitEntryAvancamentNomina.Quantitat is a plain decimal, so a
        /// request may omit it.
        /// </summary>
        public Nullable<Decimal> Quantitat { get; set; }
        public Nullable<DateTime> DataIniciConciliacio { get; set; }

        public Nullable<DateTime> DataFinalConciliacio { get; set; }

        public Nullable<DateTime> DataNaixementMenors { get; set; }

        public string DistribucioSetmanesPaternitatMaternitat { get; set; }

        public Nullable<Guid> Subtramit_ConfiguracioCas { get; set; }
        public Nullable<Boolean> ReduccioUniforme { get; set; }

        /// <summary>
        /// Medical files kept apart from DocumentsAdjunts, as on TramitEntryConciliacio.
        /// </summary>
        public TramitRequestDocument[] DocumentsAdjuntsMedics { get; set; }
    }

    /// <summary>
    /// An attached file as sent, with its content in Document as a string and TipusDocument as an
    /// Int32 code.
    /// </summary>
    public class TramitRequestDocument
    {
        public string Id { get; set; }

        public string NomDocument { get; set; }

        public Int32 TipusDocument { get; set; }

        public string Document { get; set; }
    }
}
