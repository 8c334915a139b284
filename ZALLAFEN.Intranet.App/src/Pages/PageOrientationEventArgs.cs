/*
 * Carries a DeviceOrientation as event data, set once in the constructor and read-only after that.
 */
using System;
using ZALLAFEN.Intranet.App.BL.Constant.Orientation;

namespace ZALLAFEN.Intranet.App.Pages
{
    public class PageOrientationEventArgs : EventArgs
    {
        public PageOrientationEventArgs(DeviceOrientation orientation)
        {
            Orientation = orientation;
        }

        public DeviceOrientation Orientation { get; }
    }
}
