/*
 * Full view of one notification: title, date, message text and whether it has been read.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class NotificationEntry
    {
        public string Title { get; set; }

        public DateTime Data { get; set; }

        public string Message { get; set; }

        public bool Read { get; set; }
    }
}
