/*
 * Numbers the two kinds of passi, 1 and 2, with no zero member.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum TipusPassi
    {
        Empleat = 1,
        Familiar = 2
    }
}
