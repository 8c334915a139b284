/*
 * Fixed file names, mostly PDFs with Catalan titles, kept as string constants. Adjunt alone
 * carries an "[ext]" token instead of an extension.
 */
namespace ZALLAFEN.Intranet.App.BL.Constant.App
{
    public class FileName
    {
        public const string Nomina = "NOMINA.pdf";
        public const string IRPF = "CERTIFICAT DE RETENCIONS.pdf";
        /// <summary>
        /// Its suffix equals ExtensioAdjunt, so replacing that token can put a real extension in
        /// its place.
        /// </summary>
        public const string Adjunt = "ADJUNT[ext]";
        public const string Torns = "TORNS.pdf";
        public const string HoresTreballades = "HORES TREBALLADES.pdf";
        public const string Formacio = "FORMACIO.pdf";
        public const string ExtensioAdjunt = "[ext]";
        public const string ConfirmacioIRPF = "CONFIRMACIO DADES IRPF.pdf";
        public const string CertificatDesplacament = "CERTIFICAT DESPLACAMENT.pdf";
        public const string ResultatsCOVID19 = "RESULTATS CODIV-19.pdf";
        public const string AlbaraUniformitat = "ALBARA UNIFORMITAT.pdf";
        public const string DistribucioHores = "DISTRIBUCIO HORES.pdf";
    }
}
