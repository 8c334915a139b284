/*
 * An instructor with a Guid, full name and Torn, plus horaIni and horaFi as plain int values whose
 * unit is not set here.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class InstructorEntry
    {
        public Guid Id { get; set; }
        public string NomComplert { get; set; }

        public string Torn { get; set; }

        public int horaIni { get; set; }

        public int horaFi { get; set; }
    }
}
