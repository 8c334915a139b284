/*
 * Lists the menu choices as named values. Values are implicit and numbered from 0 in declaration
 * order (Dades = 0, Guardies = 1, Sortir = 9). Inserting or reordering entries therefore changes
 * the number of every later one, and with it any stored or compared number.
 */
namespace ZALLAFEN.Intranet.App.Models.Menu
{
    public enum MenuOption
    {
        Dades,
        Guardies,
        Torns,
        Nomines,
        Directori,
        Noticies,
        Tramits,
        Notificacions,
        Configuracio,
        Sortir,
        Relator,
        EspaiZALLAFEN,
        LesMevesDades,
        Formacio,
        LesMevesEines,
        Marcades,
        Vacances,
        IRPF,
        Avisos,
        Documentacio,
        EspaiMedic,
        HoresTreballades,
        SignaturaDigital,
        SapFiori,
        EnquestaAbsentisme,
        Teempo,
        SeguimentPractiques,
        InfermeraVirtual,
        PlaAccessos,
        Enquestes,
        TiMnnova,
        CertificatDesplacament,
        ResultatsCOVID19,
        AlbaraUniformitat,
        CorreuCorporatiu,
        RetribucioFlexible,
        JocAlTeuCostat,
        TreballNoPresencial,
        DistribucioHores
    }
}
