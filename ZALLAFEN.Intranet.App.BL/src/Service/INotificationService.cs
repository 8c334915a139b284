/*
 * Contract to mark a notification read and to set the notification count.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface INotificationService
    {
        void NotificationRead();
        void UpdateNotificationCount(int count);
    }
}
