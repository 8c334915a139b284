/*
 * Data to create a notification for one user: title, message, date, and Metadata kept as a plain
 * string rather than a NotificationMetadata object.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class NotificationRequest
    {
        public string Titol { get; set; }

        public string Missatge { get; set; }

        public string Usuari { get; set; }

        public DateTime Data { get; set; }

        public string Metadata { get; set; }
    }
}
