namespace ZALLAFEN.Intranet.App.Models.Tramits
{
    public static class TramitsDescripcio
    {
        /// <summary>
        /// Retorna la descripció del tipus del tramit
        /// </summary>
        /// <param name="TipusTramit">Tipus del tramit</param>
        /// <returns>Descripció del tipus del tramit</returns>
        public static string GetDescripcioTramit(TipusTramit TipusTramit)
        {
            // Only two types have custom text; the others fall back to the enum name, e.g.
            // "AvancamentNomina".
            switch (TipusTramit)
            {
                case TipusTramit.PeticioUlleres:
                    return "petició d'ulleres";
                case TipusTramit.RebujNomina:
                    return "full de salari";
                default:
                    return TipusTramit.ToString();
            }
        }

        /// <summary>
        /// Retorna la descripció de l'estat del tràmit
        /// </summary>
        /// <param name="estatTramit">Estat del tràmit</param>
        /// <returns>Descripció de l'estat del tràmit</returns>
        public static string GetDescripcioEstatTramit(EstatTramit estatTramit)
        {

            // Only PendentAprovacio has custom text; the others show the enum name.
            switch (estatTramit)
            {
                case EstatTramit.PendentAprovacio:
                    return "Pendent d'Aprovació";
                default:
                    return estatTramit.ToString();
            }
        }
    }
}
