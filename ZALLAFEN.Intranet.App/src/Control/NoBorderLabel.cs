/*
 * A Xamarin.Forms Label subclass whose constructor adds nothing, so it behaves exactly as a Label.
 */
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Control
{
    public class NoBorderLabel : Label
    {
        // - CONSTRUCTOR
        public NoBorderLabel()
        {
            
        }
    }
}
