/*
 * Holds the Google Analytics tracking id and event label as constants. Two enums name the events
 * sent and the categories they fall under, and each member is labelled through a Display
 * description.
 */
using System.ComponentModel.DataAnnotations;

namespace ZALLAFEN.Intranet.App.BL.Constant
{
    /// <summary>
    /// A struct holding only constants, so its members are read as
    /// Configuration.GoogleAnalyticsTrackingId and Configuration.EventLabel without creating an
    /// instance.
    /// </summary>
    public struct Configuration
    {
        public const string GoogleAnalyticsTrackingId = "UA-XXXXXXXX-X";
        public const string EventLabel = "AppropEvent";
    }

    public enum GoogleAnalyticsEvent
    {
        [Display(Description = "Entrar")]
        Entrar,

        [Display(Description = "Sortir")]
        Sortir,

        [Display(Description = "Demanar PIN")]
        DemanarPin,

        [Display(Description = "Canviar contrasenya")]
        CanviarContrasenya,

        [Display(Description = "Descarregar adjunt")]
        DescarregarAdjunt,

        [Display(Description = "Descarregar nòmina")]
        DescarregarNomina,

        [Display(Description = "Validar PIN")]
        ValidarPin
    }

    /// <summary>
    /// Descriptions here keep Catalan accents, for example "Nòmines", so a readable label comes
    /// from EnumUtility.GetDescription rather than the member name.
    /// </summary>
    public enum GoogleAnalyticsEventCategory
    {
        [Display(Description = "App")]
        App,

        [Display(Description = "Dades")]
        Dades,

        [Display(Description = "Guàrdies")]
        Guardies,

        [Display(Description = "Torns")]
        Torns,

        [Display(Description = "Nòmines")]
        Nomines,

        [Display(Description = "Directori")]
        Directori,

        [Display(Description = "Notícies")]
        Noticies,

        [Display(Description = "Tràmits")]
        Tramits,

        [Display(Description = "Notificacions")]
        Notificacions,

        [Display(Description = "Configuració")]
        Configuracio
    }
}
