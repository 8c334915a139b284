/*
 * Numbers the reasons for a request, from 1 to 5, with no zero member.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum MotiuSolicitud
    {
        Caducitat = 1,
        Deteriorament = 2,
        Perdua = 3,
        FurtORobatori = 4,
        ActualitzacioFotografia = 5
    }
}
