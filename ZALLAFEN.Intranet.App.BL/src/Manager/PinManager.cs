/*
 * Drives the PIN flow with the service: SendPin asks for a PIN for a domain and user, CheckPin
 * verifies one, and SetPassword posts the PIN together with the new password. SendPin and CheckPin
 * put their values in the query string through Encode, whereas SetPassword sends them in a posted
 * body, so the password never appears in the URI.
 */
using ZALLAFEN.Intranet.App.Models.Contrasenya;
using ZALLAFEN.Intranet.App.Models.User;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class PinManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriSend = string.Format("{0}/{1}", SERVICE, "Pin/Send");
        private string requestUriCheck = string.Format("{0}/{1}", SERVICE, "Pin/Check");
        private string requestUriSet = string.Format("{0}/{1}", SERVICE, "Pin/Set");

        public PinManager(string url)
            :base(url)
        {
        }

        public async Task<SendPinResult> SendPin(string domain, string user)
        {
            return await GetSingle<SendPinResult>(string.Format("{0}?domain={1}&user={2}", requestUriSend, Encode(domain), Encode(user)));
        }

        public async Task<bool> CheckPin(string domain, string user, string pin)
        {
            return await GetSingle<bool>(string.Format("{0}?domain={1}&user={2}&pin={3}", requestUriCheck, Encode(domain), Encode(user), Encode(pin)));
        }

        public async Task<SetPasswordResult> SetPassword(string pin, string domain, string user, string password, string deviceId)
        {
            // Trim strips surrounding whitespace from domain, user, pin and password, including
            // spaces at the ends of the password, and throws NullReferenceException if any of them
            // is null; deviceId is passed untrimmed and may be null.
            return await Post<Dictionary<string, string>, SetPasswordResult>(requestUriSet, "request", new Dictionary<string, string> { ["domain"] = domain.Trim(), ["user"] = user.Trim(), ["pin"] = pin.Trim(), ["password"] = password.Trim(), ["deviceId"] = deviceId });
        }

        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
