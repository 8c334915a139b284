/*
 * Numbers the kinds of attached document, from 1 to 4, with no zero member.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum TipusDocument
    {
        DocumentUsuari = 1,
        DocumentAprovador = 2,
        DocumentAprovadorMedic = 3,
        DocumentUsuariMedic = 4,
    }
}
