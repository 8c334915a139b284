namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    /// <summary>
    /// The only Tramits enum that starts at 0, so an unset value reads as VisitaMetge.
    /// </summary>
    public enum TipusJustificant
    {
        VisitaMetge = 0,
        NaixementFills = 1,
        VisitaEspecialista = 2,
        TrasllatDomicili = 3,
        MalaltiaFamiliar = 4,
        DefuncioFamiliar = 5,
        ExamenExtern = 6,
        AssistenciaJudicis = 7,
        DeuresCaracterPublic = 8,
        FaltaJustificada = 9,
        PartesBaixaMalaltiaOAccident = 10,
        PartesConfirmacioBaixaMalaltia = 11
    }
}
