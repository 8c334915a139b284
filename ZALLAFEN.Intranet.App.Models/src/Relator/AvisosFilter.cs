/*
 * Query for Relator avisos between Desde and Fins, restricted to the given Linia values.
 */
using System;
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.Models.Relator
{
    public class AvisosFilter
    {
        public DateTime Desde { get; set; }

        public DateTime Fins { get; set; }

        public IEnumerable<string> Linia { get; set; }

    }
}
