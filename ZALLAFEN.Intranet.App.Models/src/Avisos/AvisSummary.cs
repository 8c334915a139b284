/*
 * List-row form of an avis: its Guid with title, date, read and accepted flags, but no message or
 * documents.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Avisos
{
    public class AvisSummary
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public DateTime Data { get; set; }

        public bool Read { get; set; }

        public bool Accepted { get; set; }
    }
}
