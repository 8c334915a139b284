using System;
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.Models.Relator
{
    /// <summary>
    /// Grouped alert; Ids holds every alert merged under Reference.
    /// </summary>
    public class AvisSummary
    {
        public IEnumerable<Guid> Ids { get; set; }

        public Guid Reference { get; set; }

        /// <summary>
        /// RITER
        /// </summary>
        public string Linia { get; set; }

        /// <summary>
        /// RITER
        /// </summary>
        public string DetallLinia { get; set; }

        public string Titol { get; set; }

        public string Descripcio { get; set; }

        /// <summary>
        /// Ultima fase
        /// </summary>
        public string Fase { get; set; }

        /// <summary>
        /// Ultima data
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Numero de fases i tipologia
        /// </summary>
        public int Fases { get; set; }

        public string LiniaIcon { get; set; }
    }
}
