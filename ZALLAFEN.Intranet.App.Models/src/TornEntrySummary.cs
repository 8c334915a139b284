/*
 * List row for a torn entry, shaped like DirectoryEntrySummary minus the extension: keyed by Code,
 * with user, name, department, mail, picture flag and phone.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class TornEntrySummary
    {
        public String Code { get; set; }

        public String Usuari { get; set; }

        public String CognomsINom { get; set; }

        public String Departament { get; set; }

        public String Mail { get; set; }

        public Boolean HasPicture { get; set; }

        public String Telefon { get; set; }
    }
}
