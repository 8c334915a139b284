/*
 * Extension methods map the tramit-related enums to Catalan display labels and fall back to the
 * enum member name for values without a custom label. Only the TipusTramit overload replaces an
 * undefined value with the Varis name. The other overloads return whatever Enum.GetName gives,
 * which is null for a value not defined in the enum. Alongside sit a check that only the Guardat
 * state allows editing, and Base64 helpers that pass null through in both directions.
 */
using System;
using ZALLAFEN.Intranet.App.Models.Tramits;

namespace ZALLAFEN.Intranet.App.Utils
{
    public static class TramitsUtility
    {
        public static string GetName(this TipusTramit tipus)
        {
            switch (tipus)
            {
                case TipusTramit.Certificat:
                    return "Sol·licitud de certificats o documentació";
                case TipusTramit.PassiEmpleatOFamiliar:
                    return "Passi empleat o familiar, o actualització de fotografies";
                case TipusTramit.Forfaits:
                    return "Forfets de temporada";
                case TipusTramit.PeticioUlleres:
                    return "Petició d'ulleres";
                case TipusTramit.AvancamentNomina:
                    return "Avançament de nòmina";
                case TipusTramit.PermisMatrimonial:
                    return "Permís matrimonial";
                case TipusTramit.EnviamentJustificants:
                    return "Enviament de justificants";
                case TipusTramit.Conciliacio:
                    return "Sol·licitud de tràmit de conciliació";
                default:
                    // A defined member with no case above, Varis included, gets its bare member
                    // name here, while an undefined value gives null and falls to the check below.
                    var name = Enum.GetName(typeof (TipusTramit), tipus);

                    // An undefined value is shown under the Varis member name, so this
                    // overload never returns null.
                    if (string.IsNullOrWhiteSpace(name))
                        name = Enum.GetName(typeof (TipusTramit), TipusTramit.Varis);

                    return name;
            }
        }

        public static string GetName(this TipusJustificant tipus)
        {
            switch (tipus)
            {
                case TipusJustificant.VisitaMetge:
                    return "Visita al metge";
                case TipusJustificant.NaixementFills:
                    return "Naixement fills";
                case TipusJustificant.VisitaEspecialista:
                    return "Visita especialista";
                case TipusJustificant.TrasllatDomicili:
                    return "Trasllat domicili";
                case TipusJustificant.MalaltiaFamiliar:
                    return "Malaltia d'un familiar";
                case TipusJustificant.DefuncioFamiliar:
                    return "Defunció d'un familiar";
                case TipusJustificant.ExamenExtern:
                    return "Examen extern";
                case TipusJustificant.AssistenciaJudicis:
                    return "Assistència a judicis";
                case TipusJustificant.DeuresCaracterPublic:
                    return "Deures inexcusables de caràcter públic";
                case TipusJustificant.FaltaJustificada:
                    return "Falta justificada no abonable";
                case TipusJustificant.PartesBaixaMalaltiaOAccident:
                    return "Parte de baixa i alta per malaltia o accident (l'original també s'ha de rebre)";
                case TipusJustificant.PartesConfirmacioBaixaMalaltia:
                    return "Partes de confirmació de baixa per malaltia";
                // Unlike the TipusTramit overload there is no Varis fallback, so a value outside
                // the enum returns null rather than a label.
                default:
                    return Enum.GetName(typeof (TipusJustificant), tipus);
            }
        }

        public static string GetName(this MotiuSolicitud motiu)
        {
            switch (motiu)
            {
                case MotiuSolicitud.Perdua:
                    return "Pèrdua";
                case MotiuSolicitud.FurtORobatori:
                    return "Furt o robatori";
                case MotiuSolicitud.ActualitzacioFotografia:
                    return "Actualització fotografia";
                // Members without a case return their bare member name; an undefined value returns
                // null.
                default:
                    return Enum.GetName(typeof (MotiuSolicitud), motiu);
            }
        }

        public static string GetName(this EstatTramit estat)
        {
            switch (estat)
            {
                // Cancelat is shown to users as Denegat, so the label and the member name differ.
                case EstatTramit.Cancelat:
                    return "Denegat";
                // Guardat is the one state IsEditable accepts, and its label tells the user the
                // tramit is still waiting to be sent.
                case EstatTramit.Guardat:
                    return "Pendent d'enviar";
                case EstatTramit.PendentAprovacio:
                    return "Pendent d'aprovació";
                default:
                    return Enum.GetName(typeof (EstatTramit), estat);
            }
        }

        public static string GetName(this TipusSolicitud tipus)
        {
            switch (tipus)
            {
                case TipusSolicitud.Documentacio:
                    return "Documentació";
                case TipusSolicitud.Certificat:
                    return "Certificat";
                default:
                    return Enum.GetName(typeof(TipusSolicitud), tipus);
            }
        }

        /// <summary>
        /// Only Guardat returns true, so every other state, PendentAprovacio included, counts as
        /// read-only; this is a plain static method, not an extension, so it is called as
        /// TramitsUtility.IsEditable(estat).
        /// </summary>
        public static bool IsEditable(EstatTramit estat)
        {
            return estat == EstatTramit.Guardat;
        }

        /// <summary>
        /// Null maps to null instead of throwing; for example, the bytes 1, 2, 3 encode to AQID.
        /// </summary>
        public static string BytesToBase64String(this byte[] bytes)
        {
            if (bytes == null)
                return null;

            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Null and empty both map to null, so an empty array encoded to an empty string comes back
        /// as null, not as an empty array; malformed text still makes Convert.FromBase64String
        /// throw FormatException.
        /// </summary>
        public static byte[] Base64StringToBytes(string base64)
        {
            if (string.IsNullOrEmpty(base64))
                return null;

            return Convert.FromBase64String(base64);
        }
    }
}
