using System.ComponentModel.DataAnnotations;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// Represents a push notification origin.
    /// </summary>
    public enum PushOrigin
    {
        /// <summary>
        /// No push.
        /// </summary>
        NoPush = 0,
        /// <summary>
        /// Push for notification arrived.
        /// </summary>
        Notification = 1,
        /// <summary>
        /// Push for notice arrived.
        /// </summary>
        Avis = 2
    }

    /// <summary>
    /// Represents a shape type.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// A box shape.
        /// </summary>
        Box = 0,
        /// <summary>
        /// A circle shape.
        /// </summary>
        Circle = 1,
        /// <summary>
        /// A circle indicator shape.
        /// </summary>
        CircleIndicator = 2
    }

    /// <summary>
    /// Represents a non-persistent settings' key. Used for internal app caching.
    /// </summary>
    internal enum StoreKey
    {
        /// <summary>
        /// The profile password before change.
        /// </summary>
        [Display(Description = "old_password")]
        OldPassword,
        /// <summary>
        /// The access token key in non-persistent settings.
        /// </summary>
        [Display(Description = "access_token")]
        AccessToken,
        /// <summary>
        /// The refresh token key in non-persistent settings.
        /// </summary>
        [Display(Description = "refresh_token")]
        RefreshToken,
        /// <summary>
        /// The temporary access token key in non-persistent settings.
        /// </summary>
        [Display(Description = "recover_access_token")]
        RecoverAccessToken,
        /// <summary>
        /// The temporary refresh token key in non-persistent settings.
        /// </summary>
        [Display(Description = "recover_refresh_token")]
        RecoverRefreshToken,
        /// <summary>
        /// The user full name key in non-persistent settings.
        /// </summary>
        [Display(Description = "name")]
        Name,
        /// <summary>
        /// The user email key in non-persistent settings.
        /// </summary>
        [Display(Description = "mail")]
        Mail,
        /// <summary>
        /// The user code key in non-persistent settings.
        /// </summary>
        [Display(Description = "code")]
        Code,
        /// <summary>
        /// If user has a profile picture key in non-persistent settings.
        /// </summary>
        [Display(Description = "has_picture")]
        HasPicture,
        /// <summary>
        /// The users' procedures JSON key in non-persistent settings.
        /// </summary>
        [Display(Description = "tramits_json")]
        TramitsJson,
        /// <summary>
        /// The profile user key in non-persistent settings.
        /// </summary>
        [Display(Description = "username")]
        UserName,
        /// <summary>
        /// The profile user domain key in non-persistent settings.
        /// </summary>
        [Display(Description = "domain")]
        Domain,
        /// <summary>
        /// The user hidden menu options key in non-persistent settings.
        /// </summary>
        [Display(Description = "hide_menu_options")]
        HideMenuOptions,
        /// <summary>
        /// If user has new avisos key in non-persistent settings.
        /// </summary>
        [Display(Description = "pending_avisos")]
        PendingAvisos
    }
}
