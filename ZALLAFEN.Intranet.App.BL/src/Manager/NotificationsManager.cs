/*
 * Wraps the notification endpoints of the service: each method appends an endpoint path, and an id
 * query parameter where needed, to the SERVICE prefix and passes it to an inherited request
 * helper. Reads return typed results through GetList or GetSingle, while the bulk delete and
 * mark-as-read calls use the untyped Get and return no value. The manager holds no state besides
 * the fixed paths, so its calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class NotificationsManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriList = string.Format("{0}/{1}", SERVICE, "Notifications/List");
        private string requestUriItem = string.Format("{0}/{1}", SERVICE, "Notifications/Item");
        private string requestUriMetadata = string.Format("{0}/{1}", SERVICE, "Notifications/Metadata");
        private string requestUriCount = string.Format("{0}/{1}", SERVICE, "Notifications/Count");
        private string requestUriDelete = string.Format("{0}/{1}", SERVICE, "Notifications/Delete");
        /// <summary>
        /// Shares the "Notifications/Delete" prefix with requestUriDelete; the single delete adds
        /// "?id=" where this one adds "/All".
        /// </summary>
        private string requestUriDeleteAll = string.Format("{0}/{1}", SERVICE, "Notifications/Delete/All");
        private string requestUriReadAll = string.Format("{0}/{1}", SERVICE, "Notifications/Read/All");

        public NotificationsManager(string url)
            :base(url)
        {
        }

        public async Task<List<NotificationSummary>> GetList()
        {
            return await GetList<NotificationSummary>(requestUriList);
        }

        public async Task<NotificationEntry> GetNotification(int id)
        {
            return await GetSingle<NotificationEntry>(string.Format("{0}?id={1}", requestUriItem, id));
        }

        public async Task<string> GetMetadata(int id)
        {
            return await GetSingle<string>(string.Format("{0}?id={1}", requestUriMetadata, id));
        }

        /// <summary>
        /// Deletion goes through GetSingle like the reads, and the bool is whatever the service
        /// returns.
        /// </summary>
        public async Task<bool> DeleteNotification(int id)
        {
            return await GetSingle<bool>(string.Format("{0}?id={1}", requestUriDelete, id));
        }

        public async Task DeleteAllNotifications()
        {
            await Get(requestUriDeleteAll);
        }

        public async Task ReadAllNotifications()
        {
            await Get(requestUriReadAll);
        }

        public async Task<int> Count()
        {
            return await GetSingle<int>(requestUriCount);
        }
    }
}
