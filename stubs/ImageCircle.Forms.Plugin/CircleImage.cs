// Stands in for the ImageCircle package (not served): an image that a phone would clip to a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
