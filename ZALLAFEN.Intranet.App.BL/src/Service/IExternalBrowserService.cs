/*
 * Contract with one method that opens the given link string.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IExternalBrowserService
    {
        void OpenLink(string link);
    }
}
