/*
 * List row for one guardia, keyed by a Guid and also carrying a string Code, with person,
 * department, team, HasPicture, and start and end as strings like GuardiaEntry.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class GuardiaEntrySummary
    {
        public Guid Id { get; set; }

        public String Correu { get; set; }

        public String CognomsINom { get; set; }

        public String Departament { get; set; }

        public String Equipo { get; set; }

        public Boolean HasPicture { get; set; }

        public string Code { get; set; }

        public string InicioGuardia { get; set; }

        public string FinGuardia { get; set; }

    }
}
