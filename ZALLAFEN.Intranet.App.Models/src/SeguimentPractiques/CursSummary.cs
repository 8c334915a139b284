/*
 * List row for one course with its date range, type, student name, practica counts and hour
 * totals. SocInstructor is carried as a flag of its own. The counts and totals are stored as
 * given, not derived from any practica list.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class CursSummary
    {
        public Guid Id { get; set; }

        public DateTime DataInici { get; set; }

        public DateTime DataFi { get; set; }

        public string Tipus { get; set; }

        public int NumeroPractiques { get; set; }

        public string NomAlumne { get; set; }

        public int NumeroPractiquesPendentsValidar { get; set; }

        public int NumeroPractiquesPendentsRealitzar { get; set; }

        public int TotalHoresPractiques { get; set; }

        public int TotalHoresPractiquesPendents { get; set; }

        public bool SocInstructor { get; set; }
    }
}
