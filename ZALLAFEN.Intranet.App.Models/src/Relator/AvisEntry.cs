/*
 * Detail of one Relator avis with Linia, DetallLinia, title, description and LiniaIcon, plus its
 * FaseAvisEntry phases. FaseCount is set separately, not derived from FaseList.
 */
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.Models.Relator
{
    public class AvisEntry
    {
        public string Linia { get; set; }

        public string DetallLinia { get; set; }

        public string Titol { get; set; }

        public string Descripcio { get; set; }

        public IEnumerable<FaseAvisEntry> FaseList { get; set; }

        public int FaseCount { get; set; }

        public string LiniaIcon { get; set; }
    }
}
