/*
 * Practica data with an optional Id, which NovaPracticaRequest lacks, plus course, instructor,
 * start and end, and a TornCodi string.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class PracticaRequest
    {
        public Guid? Id { get; set; }

        public Guid CursId { get; set; }

        public Guid InstructorId { get; set; }

        public DateTime DataInici { get; set; }

        public DateTime DataFi { get; set; }

        public string TornCodi { get; set; }
    }
}
