/*
 * Handles user configuration and password through the service: whether a configuration exists,
 * reading and saving it, requesting password recovery for a domain and user, asking whether a
 * change is required, and changing the password. Reads go through GetSingle, while SaveConfig and
 * SetPassword post a body, so email, mobile and passwords never appear in the query string.
 */
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.User;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class UserManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriHas = string.Format("{0}/{1}", SERVICE, "User/HasConfig");
        private string requestUriItem = string.Format("{0}/{1}", SERVICE, "User/Config");
        private string requestUriSave = string.Format("{0}/{1}", SERVICE, "User/SaveConfig");
        private string requestUriRecover = string.Format("{0}/{1}", SERVICE, "User/RecoverPass");
        private string requestUriChangePasswordRequired = string.Format("{0}/{1}", SERVICE, "User/IsChangePasswordRequired");
        private string requestUriChangePassword = string.Format("{0}/{1}", SERVICE, "User/ChangePassword");

        public UserManager(string url)
            :base(url)
        {
        }

        public async Task<bool> HasConfig()
        {
            return await GetSingle<bool>(requestUriHas);
        }

        public async Task<UserConfig> GetConfig()
        {
            return await GetSingle<UserConfig>(requestUriItem);
        }

        /// <summary>
        /// Only Email and Mobile are set on the posted UserConfig; any other properties keep their
        /// defaults.
        /// </summary>
        public async Task<bool> SaveConfig(string email, string mobile)
        {
            return await Post<UserConfig, bool>(requestUriSave, "config", new UserConfig() { Email = email, Mobile = mobile });
        }

        /// <summary>
        /// Returns the same SendPinResult type as PinManager.SendPin, with domain and user escaped
        /// the same way.
        /// </summary>
        public async Task<SendPinResult> RecoverPassword(string domain, string user)
        {
            return await GetSingle<SendPinResult>(string.Format("{0}?domain={1}&user={2}", requestUriRecover, Encode(domain), Encode(user)));
        }

        public async Task<bool> IsChangePasswordRequired()
        {
            return await GetSingle<bool>(requestUriChangePasswordRequired);
        }

        public async Task<bool> SetPassword(string oldPassword, string newPassword)
        {
            // Passwords go as given, without the Trim that PinManager.SetPassword applies, and a
            // null one is placed in the dictionary as a null value.
            return await Post<Dictionary<string, string>, bool>(requestUriChangePassword, "request", new Dictionary<string, string> { ["oldPassword"] = oldPassword, ["newPassword"] = newPassword });
        }

        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
