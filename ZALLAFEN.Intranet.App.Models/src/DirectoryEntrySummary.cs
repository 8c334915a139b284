/*
 * Directory list row for one person, keyed by Code, with user name, department and contact fields;
 * HasPicture flags whether a photo exists for that person.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class DirectoryEntrySummary
    {
        public String Code { get; set; }

        public String Usuari { get; set; }

        public String CognomsINom { get; set; }

        public String Departament { get; set; }

        public String Mail { get; set; }

        public String Telefon { get; set; }

        public String TelefonExtensio { get; set; }

        public Boolean HasPicture { get; set; }
    }
}
