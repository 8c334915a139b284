/*
 * Kinds of notification with implicit values 0, 1 and 2, written by name in NotificationMetadata.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public enum NotificationType
    {
        Generica,
        Tramits,
        Relator,
    }
}
