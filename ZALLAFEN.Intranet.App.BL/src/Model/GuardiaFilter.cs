/*
 * Plain filter object with a Totes flag, Area and Equipo strings, and a DateTime.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Model
{
    public class GuardiaFilter
    {
        public bool Totes { get; set; }
        public string Area { get; set; }
        public string Equipo { get; set; }
        public DateTime Date { get; set; }
    }
}
