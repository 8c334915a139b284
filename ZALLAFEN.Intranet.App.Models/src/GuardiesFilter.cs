/*
 * Query options for guardia lists: the Totes flag, an Area, an Equipo and a Data date.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class GuardiesFilter
    {
        public bool Totes { get; set; }

        public string Area { get; set; }

        public string Equipo { get; set; }

        public DateTime Data { get; set; }
    }
}
