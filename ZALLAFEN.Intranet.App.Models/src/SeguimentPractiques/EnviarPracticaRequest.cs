/*
 * Reports a practica by Id with its instructor, real start and end times, tasks and remarks. These
 * feed the DataIniciReal, DataFiReal, Tasques and Observacions of PracticaEntry.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class EnviarPracticaRequest
    {
        public Guid Id { get; set; }

        public Guid InstructorId { get; set; }

        public DateTime DataIniciReal { get; set; }

        public DateTime DataFiReal { get; set; }

        public string Tasques { get; set; }

        public string Observacions { get; set; }
    }
}
