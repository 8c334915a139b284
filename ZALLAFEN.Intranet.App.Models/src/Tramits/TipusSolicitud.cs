/*
 * Numbers the two kinds of request, 1 and 2, with no zero member.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum TipusSolicitud
    {
        Documentacio = 1,
        Certificat = 2
    }
}
