/*
 * One clock record: entry or exit type, its time, a Motiu text, and DiaReal, a date kept apart
 * from Temps.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Teempo
{
    public class Marcatge
    {
        public TipusMarcatge TipusMarcatge { get; set; }

        public DateTime Temps { get; set; }

        public string Motiu { get; set; }

        public DateTime DiaReal { get; set; }
    }
}
