/*
 * Enumerates six named data kinds for view models.
 */
namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public enum TipusDadesViewModel
    {
        Dades,
        Formacio,
        IRPF,
        CertificatDesplacament,
        ResultatsCOVID19,
        AlbaraUniformitat
    }
}
