/*
 * Two screen orientations: Landscape (value 0) and Portrait (value 1).
 */
namespace ZALLAFEN.Intranet.App.BL.Constant.Orientation
{
    public enum DeviceOrientation
    {
        Landscape,
        Portrait
    }
}
