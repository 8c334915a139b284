/*
 * Holds image file names as string constants, all in the form ic_ plus a name plus .png, for the
 * side menu's icons.
 */
namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// Image names of the side menu's icons.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// Being const, each value is copied into the calling code at compile time, so code in
        /// other assemblies must be rebuilt to see a changed name.
        /// </summary>
        public const string ALBARA_UNIFORMITAT = "ic_albara_uniformitat.png";
        public const string AVISOS = "ic_avisos.png";
        public const string CERTIFICAT_DESPLACAMENT = "ic_certificat_desplacament.png";
        public const string CORREU = "ic_correu.png";
        public const string ENQUESTA = "ic_enquesta.png";
        public const string HORES_TREBALLADES = "ic_hores_treballades.png";
        public const string IRPF = "ic_irpf.png";
        public const string MARCADES = "ic_marcades.png";
        public const string PLAACCES = "ic_plaacces.png";
        public const string RESULTATS_COVID19 = "ic_resultats_covid19.png";
        public const string SEGUIMENT_PRACTIQUES = "ic_seguiment_practiques.png";
        public const string TEEMPO = "ic_teempo.png";
        public const string VACANCES = "ic_vacances.png";
    }
}
