/*
 * Lists the app's screens as an enum. Each member's Display description gives a readable label,
 * prefixed by the kind of screen, such as "Llista:", "Detall:" or "Pàgina:".
 * EnumUtility.GetDescription returns that text, and falls back to the member name when a member
 * has no attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace ZALLAFEN.Intranet.App.BL.Constant.App
{
    /// <summary>
    /// No member has an explicit value, so values follow position from Login = 0 to Enquestes = 27.
    /// Inserting a member mid-list renumbers every member after it.
    /// </summary>
    public enum Page
    {
        [Display(Description = "Pàgina: Login")]
        Login,

        [Display(Description = "Llista: Nòmines")]
        NominesCerca,

        [Display(Description = "Pàgina: Dades")]
        Dades,

        [Display(Description = "Llista: Guàrdies")]
        GuardiesLlista,

        [Display(Description = "Detall: Guàrdia")]
        GuardiaDetall,

        [Display(Description = "Llista: Directori")]
        DirectoriLlista,

        [Display(Description = "Detall: Directori")]
        DirectoriDetall,

        [Display(Description = "Llista: Torns")]
        TornsCerca,

        [Display(Description = "Llista: Tràmits")]
        TramitsPrincipal,

        [Display(Description = "Llista: Tràmits Històric")]
        TramitsHistoric,

        [Display(Description = "Llista: Tràmits Pendents")]
        TramitsPendents,

        [Display(Description = "Detall: Tràmit")]
        TramitDetall,

        [Display(Description = "Formulari: Tràmit")]
        TramitNou,

        [Display(Description = "Informació: Tràmit")]
        TramitInfo,

        [Display(Description = "Llista: Notícies")]
        NoticiesLlista,

        [Display(Description = "Pàgina: Configuració")]
        Configuracio,

        [Display(Description = "Pàgina: Canvi contrasenya")]
        CanviContrasenya,

        [Display(Description = "Llista: Notificacions")]
        NotificacionsLlista,

        [Display(Description = "Detall: Notificació")]
        NotificacioDetall,

        [Display(Description = "Llista: Marcades")]
        Marcades,

        [Display(Description = "Calendari: Vacances")]
        Vacances,

        [Display(Description = "Llista: Avisos")]
        AvisosLlista,

        [Display(Description = "Detall: Avís")]
        AvisDetall,

        [Display(Description = "Llista: Documentació")]
        Documentacio,

        [Display(Description = "Pàgina: Hores Treballades")]
        HoresTreballades,

        [Display(Description = "Pàgina: Temps")]
        Temps,

        [Display(Description = "Llista: Temps")]
        TempsLlista,

        /// <summary>
        /// A label need not echo its member name: this member's description reads "Participa". Code
        /// that needs the label should read the attribute, not the identifier.
        /// </summary>
        [Display(Description = "Llista: Participa")]
        Enquestes
    }
}
