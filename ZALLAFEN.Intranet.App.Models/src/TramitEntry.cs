/*
 * Read-side shapes for tramits. SubtramitEntry groups Subtramit_ConfiguracioCasEntry cases, and
 * each case holds its own flags and limits. TramitEntryBase holds the status, reasons, type and
 * attachments shared by every kind. Each subclass adds the fields of one kind, usually with a
 * Description string beside each coded or dated value. TramitEntry is a separate flat form that
 * repeats the common fields without inheriting them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALLAFEN.Intranet.App.Models
{
    /// <summary>
    /// A subtramit identified by a string Id, with the case configurations under it in Subtipus.
    /// </summary>
    public class SubtramitEntry
    {
        public string Id { get; set; }

        public string Descripcio { get; set; }

        public List<Subtramit_ConfiguracioCasEntry> Subtipus { get; set; }
    }

    /// <summary>
    /// Settings of one case within a subtramit. The flags other than InformacioDataFinal are
    /// Nullable&lt;Boolean&gt;, so each has three states and null is distinct from false.
    /// </summary>
    public class Subtramit_ConfiguracioCasEntry
    {

        public string Id { get; set; }
        public string Subtramit { get; set; }

        public string Descripcio { get; set; }

        /// <summary>
        /// A plain Int32, so it holds 0 when never set.
        /// </summary>
        public Int32 MinimAbansTramitacioDies { get; set; }

        public Boolean InformacioDataFinal { get; set; }

        public Nullable<Boolean> InformacioDataNaixement { get; set; }

        public Nullable<Boolean> InformacioDistribucio { get; set; }

        public Nullable<Boolean> DocumentacioJustificacio { get; set; }

        public Nullable<Boolean> DocumentacioLlibreFamília { get; set; }

        public Nullable<Boolean> DocumentacioRelacionsLaborals { get; set; }

        public Nullable<Boolean> DocumentacioInformeMedic { get; set; }

        public Nullable<Boolean> DocuemntActaNomenament { get; set; }

        public Nullable<Boolean> ReduccioUniforme { get; set; }
        public string TextInformatiu { get; set; }

        /// <summary>
        /// Nullable, so null means no value was given, while 0 is a real value.
        /// </summary>
        public Nullable<Int32> MesosFiPerDefecte { get; set; }

    }

    /// <summary>
    /// List row for one tramit. Unlike TramitEntryBase, where TipusTramit is text, here Estat and
    /// TipusTramit are bare Int32 codes.
    /// </summary>
    public class TramitEntrySummary
    {
        public string Id { get; set; }

        public string NomTramit { get; set; }

        public DateTime DataCreacio { get; set; }

        public Int32 Estat { get; set; }

        public Int32 TipusTramit { get; set; }
    }

    /// <summary>
    /// Fields shared by every kind of tramit detail, with each subclass below adding its own. State
    /// and type come as text here, not as the Tramits enums that TramitRequest uses.
    /// </summary>
    public class TramitEntryBase
    {
        /// <summary>
        /// Estat del tràmit (e.g. "Acceptat")
        /// </summary>
        public string EstatTramit { get; set; }

        /// <summary>
        /// Per saber el motiu pel qual es denega o evet s'aprova el tràmit
        /// </summary>
        public string MotiuAprovacioDenegacio { get; set; }

        public string MotiuSolicitud { get; set; }
        /// <summary>
        /// Indica el tipus de tràmit (Comanda una de la llista del script)
        /// </summary>
        public string TipusTramit { get; set; }

        /// <summary>
        /// Pel cas d'estar pendent d'enviar documentació
        /// </summary>
        public TramitEntryDocument[] DocumentsAdjunts { get; set; }

        /// <summary>
        /// Files attached by the approver, kept apart from DocumentsAdjunts.
        /// </summary>
        public TramitEntryDocument[] DocumentsAdjuntsAprovador { get; set; }

    }
    /// <summary>
    /// AvancamentNomina tramit: a mobile, an amount as decimal, and DescriptionQuantitat as a text
    /// form of that amount.
    /// </summary>
    public class TramitEntryAvancamentNomina : TramitEntryBase
    {
        public string Mobil { get; set; }

        /// <summary>
        /// Decimal keeps amounts exact in base ten, so 150.10 stays 150.10 rather than a nearby
        /// binary value.
        /// </summary>
        public decimal Quantitat { get; set; }

        public string DescriptionQuantitat { get; set; }
    }
    /// <summary>
    /// TipusSolicitud is a nullable Tramits enum, so null means none was given;
    /// DescriptionTipusSolicitud carries a text form beside it.
    /// </summary>
    public class TramitEntryCertificats : TramitEntryBase
    {
        public Nullable<Tramits.TipusSolicitud> TipusSolicitud { get; set; }

        public string DescriptionTipusSolicitud { get; set; }

    }
    /// <summary>
    /// Same pattern as the certificate kind: a nullable TipusJustificant with its text in
    /// DescriptionTipusJustificant, plus a mobile.
    /// </summary>
    public class TramitEntryEnviamentJustificants : TramitEntryBase
    {
        public string Mobil { get; set; }

        public Nullable<Tramits.TipusJustificant> TipusJustificant { get; set; }

        public string DescriptionTipusJustificant { get; set; }

    }
    /// <summary>
    /// A nullable date with its text form in DescriptionData.
    /// </summary>
    public class TramitEntryPermisMatrimonial : TramitEntryBase
    {
        public Nullable<DateTime> Data { get; set; }

        public string DescriptionData { get; set; }

    }
    /// <summary>
    /// A nullable date and a nullable TipusPermis, each paired with a Description text, plus a
    /// mobile.
    /// </summary>
    public class TramitEntryUlleres : TramitEntryBase
    {
        public Nullable<DateTime> Data { get; set; }

        public string Mobil { get; set; }

        public Nullable<Tramits.TipusPermis> TipusPermis { get; set; }

        public string DescriptionData { get; set; }

        public string DescriptionTipusPermis { get; set; }

    }
    /// <summary>
    /// Passi tramit: a Nom and two Cognom fields, a mobile and comments, plus nullable TipusPassi
    /// and MotiuSolicitud, each with a Description text.
    /// </summary>
    public class TramitEntryPassi : TramitEntryBase
    {
        public string Comentaris { get; set; }

        public string Mobil { get; set; }

        public Nullable<Tramits.TipusPassi> TipusPassi { get; set; }


        /// <summary>
        /// This MotiuSolicitud has another type than the string MotiuSolicitud of TramitEntryBase
        /// and hides it. Code that sees the object as TramitEntryBase reads the base string, not
        /// this enum.
        /// </summary>
        public Nullable<Tramits.MotiuSolicitud> MotiuSolicitud { get; set; }

        public string Nom { get; set; }

        public string Cognom1 { get; set; }

        public string Cognom2 { get; set; }

        public string DescriptionTipusPassi { get; set; }

        public string DescriptionMotiuSolicitud { get; set; }
    }

    /// <summary>
    /// Conciliacio tramit: a numeric EstatTramitId beside the inherited EstatTramit text, a period
    /// from DataIniciConciliacio to DataFinalConciliacio, DataNaixementMenors and a distribution
    /// text. It also holds the chosen case, medical attachments kept apart from the others, and the
    /// approval steps.
    /// </summary>
    public class TramitEntryConciliacio : TramitEntryBase
    {
        public Nullable<Int32> EstatTramitId { get; set; }

        public Nullable<DateTime> DataIniciConciliacio { get; set; }

        public Nullable<DateTime> DataFinalConciliacio { get; set; }

        public Nullable<DateTime> DataNaixementMenors { get; set; }

        public string DistribucioSetmanesPaternitatMaternitat { get; set; }

        /// <summary>
        /// A Guid, while Subtramit_ConfiguracioCasEntry.Id is a string, so matching the two needs a
        /// conversion such as Guid.Parse or ToString.
        /// </summary>
        public Nullable<Guid> Subtramit_ConfiguracioCas { get; set; }
        public Nullable<Boolean> ReduccioUniforme { get; set; }

        public TramitEntryDocument[] DocumentsAdjuntsMedic { get; set; }


        /// <summary>
        /// Each step carries its own Ordre, and nothing here keeps the list sorted by it.
        /// </summary>
        public List<TramitEntryConciliacioValidacio> LlistatValidacions { get; set; }
    }
    /// <summary>
    /// One approval step of a Conciliacio tramit. Estat and Motiu are raw nullable codes, with
    /// EstatName and AreaName as text. The approver's user, decision date, comments and files are
    /// kept per step.
    /// </summary>
    public class TramitEntryConciliacioValidacio
    {
        public Guid Id { get; set; }

        public Nullable<Guid> IdTramit { get; set; }

        public Nullable<Guid> GrupAprovadorsConciliacio { get; set; }

        public Nullable<Int32> Estat { get; set; }

        public Nullable<Int32> Motiu { get; set; }

        public Nullable<DateTime> DataAceptacioDenegacio { get; set; }

        public String UsuariAceptacioDenegacio { get; set; }

        public Nullable<Int32> Ordre { get; set; }

        public string ComentarisAprovador { get; set; }

        public TramitEntryDocument[] DocumentsAdjuntsAprovador { get; set; }



        public string AreaName { get; set; }

        public string EstatName { get; set; }


    }

    /// <summary>
    /// Refers to an attached file by IdDocument and NomDocument; unlike TramitRequestDocument, it
    /// holds no file content.
    /// </summary>
    public class TramitEntryDocument
    {
        public String IdDocument { get; set; }

        public String NomDocument { get; set; }
    }

    /// <summary>
    /// Flat detail form that does not derive from TramitEntryBase but repeats its fields, adding
    /// TipusSolicitud as text. A change to the shared fields has to be made in both classes.
    /// </summary>
    public class TramitEntry
    {

        /// <summary>
        /// Estat del tràmit (e.g. "Acceptat")
        /// </summary>
        public string EstatTramit { get; set; }

        /// <summary>
        /// Per saber el motiu del tràmit
        /// </summary>
        public string TipusSolicitud { get; set; }

        /// <summary>
        /// Per saber el motiu pel qual es denega o evet s'aprova el tràmit
        /// </summary>
        public string MotiuAprovacioDenegacio { get; set; }
        public string MotiuSolicitud { get; set; }
        /// <summary>
        /// Indica el tipus de tràmit (Comanda una de la llista del script)
        /// </summary>
        public string TipusTramit { get; set; }

        /// <summary>
        /// Pel cas d'estar pendent d'enviar documentació
        /// </summary>
        public TramitEntryDocument[] DocumentsAdjunts { get; set; }

        public TramitEntryDocument[] DocumentsAdjuntsAprovador { get; set; }

    }
}
