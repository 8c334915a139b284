/*
 * Holds the app-wide settings: the web service address and picture endpoints, the company and
 * environment this build targets, GPS limits, and the Catalan titles used for pages and menu
 * options. The titles also serve as keys. The menu compares option names against Notificacions and
 * Avisos, and the directory detail screen navigates back using Directori. Most members are
 * compile-time constants, but Avisos, Marcades, Vacances and the practice titles are static fields
 * that can be reassigned at runtime, so code that reads them sees their current value.
 */
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App {
    public class Constants {
        public const Company Domain = Company.ZALLAFEN;
        /// <summary>
        /// Base address that DirectoriManager receives in DirectoriDetailViewModel. The two picture
        /// URLs below repeat this host and WsRelativePath as literal text, so changing the host
        /// means editing all three strings.
        /// </summary>
        public const string Url = "https://wapi.intranet.example:8443";
        public const string WsRelativePath = "ZALLAFEN.Intranet.App.WS";
        /// <summary>
        /// Picture endpoint used by list rows; the row appends only an email query parameter.
        /// </summary>
        public const string UrlPicture = "https://wapi.intranet.example:8443/ZALLAFEN.Intranet.App.WS/Dades/Picture";
        /// <summary>
        /// Picture endpoint used by the detail screen, which adds both email and size parameters.
        /// </summary>
        public const string UrlPictureCustomSize = "https://wapi.intranet.example:8443/ZALLAFEN.Intranet.App.WS/Dades/GetPictureCustomSize";
        public const Environment AppEnvironment = Environment.PRO;
        public const double GPS_TIME_OUT = 5;
        public const double GPS_DESIRED_ACCURACY = 50;

        public const string Noticies = "Notícies";
        public const string LesMevesDades = "Les meves dades";
        public const string LesMevesEines = "Les meves eines";
        public const string Directori = "Directori telefònic";
        public const string Tramits = "Tràmits";
        public const string Notificacions = "Notificacions";
        public const string Enquestes = "Participa";
        public const string EspaiZALLAFEN = "Espai ZALLAFEN";
        public const string EnquestaAbsentisme = "Enquesta Absentisme";
        public const string TiMnnova = "TiMnnova";
        public const string PlaAccessos = "Pla d'Accessos";
        public const string SignaturaDigital = "Signatura digital";
        public const string SapFiori = "SAP Fiori";
        public const string JocAlTeuCostat = "Joc Al Teu Costat";
        public const string Configuracio = "Configuració";
        public const string CertificatDesplacament = "Certificat desplaçament";
        public const string ResultatsCOVID19 = "Resultats COVID-19";
        public const string AlbaraUniformitat = "Albarà uniformitat";
        public const string DadesPersonals = "Dades personals";
        public const string Nomines = "Nòmines i retencions";
        public const string IRPF = "Confirmació dades IRPF";
        public const string Torns = "Torns";
        public const string Formacio = "Formació";
        public const string Teempo = "Temps";
        public const string TreballNoPrecensial = "Seg. treball no presencial";
        public const string DistribucioHores = "Distribució d’hores";
        public const string Guardies = "Guàrdies";
        /// <summary>
        /// Declared static rather than const, so MenuOptionViewModel.ShowAvisos compares names
        /// against whatever value this field holds when it runs.
        /// </summary>
        public static string Avisos = "Avisos";
        public const string HoresTreballades = "Hores treballades";
        public static string Marcades = "Marcades";
        public static string Vacances = "Vacances";
        /// <summary>
        /// RelatorList and DetallRelator have the same text, so any lookup by title treats them as
        /// the same key.
        /// </summary>
        public const string RelatorList = "Relator";
        public const string DocumentacioList = "Documentació";
        /// <summary>
        /// Shown text for the sign-out option.
        /// </summary>
        public const string Sortir = "Desconnectar";
        public const string Tancar = "Tancar";
        public const string Cursos = "Seguiment pràctiques";
        public const string Practiques = "Pràctiques";
        public const string DetallNotificacio = "Detall de notificació";
        public const string DetallAvis = "Detall de avís";
        public const string DetallGuardia = "Detall de guàrdia";
        public const string CanviContrasenya = "Canvi de contrasenya";
        public const string DetallRelator = "Relator";
        public const string RecuperacioContrasenya = "Recuperació de contrasenya";
        public const string NouEditaTramitCertificatDocumentacio = "Sol·licitud de certificats o documentació";
        public const string NouEditaTramitPassiEmpleatOFamiliar = "Passi empleat o familiar";
        public const string NouEditaTramitPeticioUlleres = "Petició d'ulleres";
        public const string NouEditaTramitEnviamentJustificants = "Enviament de justificants";
        public const string NouEditaTramitPermisMatrimonial = "Permís matrimonial";
        public const string NouEditaTramitAvancamentNomina = "Avançament de nòmina";
        public const string NouEditaTramitConciliacio = "Sol·licitud de tràmit de conciliació";
        public const string DetallTramit = "Detall de tràmit";
        /// <summary>
        /// The compiler joins constant strings, so this becomes "Detall de tràmit: sol·licitud de
        /// certificats o documentació". Each line below follows the same pattern, and editing
        /// DetallTramit changes all of them.
        /// </summary>
        public const string DetallTramitCertificat = DetallTramit + ": sol·licitud de certificats o documentació";
        public const string DetallTramitUlleres = DetallTramit + ": petició d'ulleres";
        public const string DetallTramitPassi = DetallTramit + ": passi empleat o familiar";
        public const string DetallTramitJustificant = DetallTramit + ": enviament de justificants";
        public const string DetallTramitPermisMatrimonial = DetallTramit + ": permís matrimonial";
        public const string DetallTramitAvancamentNomina = DetallTramit + ": avançament de nòmina";
        public const string DetallTramitConciliacio = DetallTramit + ": conciliació";
        public const string InfoTramit = "Informació sobre el tràmit";
        public static string DetallPractica = "Detall de pràctica";
        public static string EvaluaPractica = "Evalua pràctica";
        public static string NovaPractica = "Nova pràctica";
        public static string ValidaPractica = "Valida pràctica";
        public static string AnularPractica = "Anul·lar pràctica";
        public const string TramitsHistoric = "Tràmits històric";
        /// <summary>
        /// Has the same text as Tramits, so the pending-list title and the menu entry cannot be
        /// told apart by string.
        /// </summary>
        public const string TramitsPendents = "Tràmits";
        public const string Login = "Accés";
        /// <summary>
        /// The default option key is defined as the news title, so renaming Noticies also changes
        /// the default key.
        /// </summary>
        public const string DEFAULT_OPTION_KEY = Noticies;
        public const string InfermeraVirtual = "Benestarum";
        public const string CorreuCorporatiu = "Correu corporatiu";
        public const string RetribucioFlexible = "ZALLAFEN FLEX";
    }
}
