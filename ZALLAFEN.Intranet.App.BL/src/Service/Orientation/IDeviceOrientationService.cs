/*
 * Contract returning the current DeviceOrientation value from a synchronous call.
 */
using ZALLAFEN.Intranet.App.BL.Constant.Orientation;

namespace ZALLAFEN.Intranet.App.BL.Service.Orientation
{
    public interface IDeviceOrientationService
    {
        DeviceOrientation GetOrientation();
    }
}
