/*
 * Full view of one avis, with its title, date, message, read and accepted flags and the
 * AvisDocument files attached to it.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Avisos
{
    public class AvisEntry
    {
        public string Title { get; set; }

        public DateTime Data { get; set; }

        public string Message { get; set; }

        public bool Read { get; set; }

        public AvisDocument[] Documents { get; set; }
        public bool Accepted { get; set; }
    }
}
