/*
 * List row for a notification, keyed by an int Id, with title, date and read flag.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class NotificationSummary
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public DateTime Data { get; set; }

        public bool Read { get; set; }
    }
}
