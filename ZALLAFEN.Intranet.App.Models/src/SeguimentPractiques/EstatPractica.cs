/*
 * States of a practica, numbered explicitly from 1, so a default 0 matches no member;
 * PracticaSummary keeps the same number in a byte.
 */
namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public enum EstatPractica
    {
        Pendent = 1,
        Realitzada = 2,
        Validada = 3,
        Rebutjada = 4,
        Anulada = 5
    }
}
