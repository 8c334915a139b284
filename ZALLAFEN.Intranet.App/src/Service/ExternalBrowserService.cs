/*
 * Opens a link with Device.OpenUri, but only for strings that start with "http". This covers https
 * links as well.
 */
using ZALLAFEN.Intranet.App.BL.Service;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.ExternalBrowserService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class ExternalBrowserService : IExternalBrowserService
    {
        void IExternalBrowserService.OpenLink(string link)
        {
            if (link.StartsWith("http"))
            {
                // Malformed URIs and open failures are swallowed, so the call then does nothing.
                try
                {
                    Xamarin.Forms.Device.OpenUri(new System.Uri(link));
                }
                catch (System.Exception)
                {
                }
            }
        }
    }
}
