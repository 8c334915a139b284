/*
 * Registers the device with the service and signs it out. GetRegistre sends mac, pushId and
 * platform as escaped query values, a null one becoming an empty parameter, and returns the
 * service's bool; Exit calls the signout path with no parameters.
 */
using System;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class RegistreDispositiuManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriRegistre = string.Format("{0}/{1}", SERVICE, "RegistreDispositiu/Register");
        private string requestUriSignout = string.Format("{0}/{1}", SERVICE, "RegistreDispositiu/Signout");

        public RegistreDispositiuManager(string url)
            :base(url)
        {
        }

        public async Task<bool> GetRegistre(string mac, string pushId, string platform)
        {
            return await GetSingle<bool>(string.Format("{0}?mac={1}&pushId={2}&platform={3}", requestUriRegistre, Encode(mac), Encode(pushId), Encode(platform)));
        }

        public async Task<bool> Exit()
        {
            return await GetSingle<bool>(requestUriSignout);
        }

        /// <summary>
        /// Same escaping as the other managers, e.g. a pushId containing ":" is sent as "%3A".
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
