/*
 * Contract exposing the device Platform, Android or iOS, and a notifications identifier string.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IDeviceService
    {
        Platform Platform { get; }

        string NotificationsId { get; }
    }
}
