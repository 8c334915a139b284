/*
 * Request states, numbered from 1, so the default 0 names none.
 */
namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public enum EstatTramit
    {
        Guardat = 1,
        PendentAprovacio = 2,
        Aprovat = 3,
        Cancelat = 4,
        Impres = 5,
        EnviarEmail = 6
    }
}
