/*
 * Kind of a Marcatge, numbered from 1, so a default 0 matches neither member.
 */
namespace ZALLAFEN.Intranet.App.Models.Teempo
{
    public enum TipusMarcatge
    {
        Entrada = 1,
        Sortida = 2
    }
}
