using System;
using ZALLAFEN.Intranet.App.Models.Tramits;

namespace ZALLAFEN.Intranet.App.Utils
{
    public class TramitsUtility
    {
        public static string GetName(TipusTramit tipus)
        {
            // Known types get a fixed Catalan label. Any other value falls back to its enum member
            // name.
            switch (tipus)
            {
                case TipusTramit.SolicitudCertificat:
                    return "Sol·licitud de certificats o documentació";
                case TipusTramit.Carnet:
                    return "Passi empleat o familiar, o actualització de fotografies";
                case TipusTramit.PermisAllatament:
                    return "Permís per alletament";
                case TipusTramit.Forfets:
                    return "Forfets de temporada";
                case TipusTramit.Ulleres:
                    return "Petició d'ulleres";
                case TipusTramit.AvancamentNomina:
                    return "Avançament de nòmina";
                case TipusTramit.PermisMatrimonial:
                    return "Permís matrimonial";
                case TipusTramit.EnviarJustificant:
                    return "Enviament de justificants";
                case TipusTramit.ConciliacioLaboral:
                    return "Sol·licitud de tràmit de conciliació";
                default:
                    // Enum.GetName returns null for a value with no defined member.
                    var name = Enum.GetName(typeof (TipusTramit), tipus);

                    // An undefined value is shown under the AmpliacioConsulta member name, so this
                    // overload never returns null.
                    if (string.IsNullOrWhiteSpace(name))
                        name = Enum.GetName(typeof (TipusTramit), TipusTramit.AmpliacioConsulta);

                    return name;
            }
        }

        public static string GetName(TipusJustificant tipus)
        {
            switch (tipus)
            {
                case TipusJustificant.assistMetge:
                    return "Visita al metge";
                case TipusJustificant.naixFills:
                    return "Naixement fills";
                case TipusJustificant.visEspecialista:
                    return "Visita especialista";
                case TipusJustificant.trasllatDom:
                    return "Trasllat domicili";
                case TipusJustificant.malaltiaFam:
                    return "Malaltia d'un familiar";
                case TipusJustificant.defuncio:
                    return "Defunció d'un familiar";
                case TipusJustificant.examExtern:
                    return "Examen extern";
                case TipusJustificant.judicis:
                    return "Assistència a judicis";
                case TipusJustificant.deuresInexc:
                    return "Deures inexcusables de caràcter públic";
                case TipusJustificant.faltaNoAbonable:
                    return "Falta justificada no abonable";
                case TipusJustificant.parteOriginal:
                    return "Parte de baixa i alta per malaltia o accident (l'original també s'ha de rebre)";
                case TipusJustificant.confirmacioParteBaixa:
                    return "Partes de confirmació de baixa per malaltia";
                default:
                    // Unlike the TipusTramit overload, an undefined value returns null here.
                    return Enum.GetName(typeof (TipusJustificant), tipus);
            }
        }

        public static string GetName(MotiuSolicitud motiu)
        {
            switch (motiu)
            {
                case MotiuSolicitud.perdua:
                    return "Pérdua";
                case MotiuSolicitud.furtRobatori:
                    return "Furt o robatori";
                case MotiuSolicitud.actualitzacio:
                    return "Actualització fotografia";
                default:
                    // An undefined value returns null.
                    return Enum.GetName(typeof (MotiuSolicitud), motiu);
            }
        }

        public static string GetName(EstatTramit estat)
        {
            switch (estat)
            {
                case EstatTramit.denegat:
                    return "Denegat";
                case EstatTramit.pendentEnviar:
                    return "Pendent d'enviar";
                case EstatTramit.pendentAprobacio:
                    return "Pendent d'aprovació";
                default:
                    // An undefined value returns null.
                    return Enum.GetName(typeof (EstatTramit), estat);
            }
        }

        public static string GetName(TipusSolicitud tipus)
        {
            switch (tipus)
            {
                case TipusSolicitud.Documentacio:
                    return "Documentació";
                case TipusSolicitud.Certificat:
                    return "Certificat";
                default:
                    // An undefined value returns null.
                    return Enum.GetName(typeof(TipusSolicitud), tipus);
            }
        }

        public static bool IsEditable(EstatTramit estat)
        {
            // Only requests still pending sending can be edited. Every other status, including
            // pending approval, is read-only.
            return estat == EstatTramit.pendentEnviar;
        }

        public static string BytesToBase64String(byte[] bytes)
        {
            // Null passes through as null. An empty array gives an empty string.
            if (bytes == null)
                return null;

            return Convert.ToBase64String(bytes);
        }

        public static byte[] Base64StringToBytes(string base64)
        {
            // Both null and empty input give null, never an empty array.
            if (string.IsNullOrEmpty(base64))
                return null;

            // Malformed base64 throws FormatException.
            return Convert.FromBase64String(base64);
        }
    }
}
