/*
 * Data to create a practica: a course Guid, an instructor Guid and a DataInici to DataFi range.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class NovaPracticaRequest
    {
        public Guid CursId { get; set; }

        public Guid InstructorId { get; set; }

        public DateTime DataInici { get; set; }

        public DateTime DataFi { get; set; }
    }
}
