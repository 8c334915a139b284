/*
 * Contract with one Register method that returns a string.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IPushNotificationService
    {
        string Register();
    }
}
