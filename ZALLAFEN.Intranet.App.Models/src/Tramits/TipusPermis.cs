/*
 * Numbers the two kinds of permission, 1 and 2, with no zero member.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum TipusPermis
    {
        Empleat = 1,
        Familiar = 2
    }
}
