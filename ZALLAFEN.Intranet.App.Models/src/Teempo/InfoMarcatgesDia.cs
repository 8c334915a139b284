/*
 * One day's Marcatge list with worked time in seconds, for example 27000 for 7.5 hours, and an
 * EsDins flag.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Teempo
{
    public class InfoMarcatgesDia
    {
        public DateTime Dia { get; set; }

        public Marcatge[] Marcatges { get; set; }

        public int SegonsTreballats { get; set; }

        public bool EsDins { get; set; }
    }
}
