/*
 * Full view of one practica within a course: planned and real dates, the instructor's Guid, name
 * and Torn, its EstatPractica state, the student, tasks, remarks, comments, course type and cancel
 * reason. The real dates are non-nullable DateTime, so a practica not yet carried out still holds
 * some value there, DateTime.MinValue if never set.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class PracticaEntry
    {
        public Guid Id { get; set; }

        public Guid CursId { get; set; }

        public DateTime DataIniciPrevista { get; set; }

        public DateTime DataFiPrevista { get; set; }

        public DateTime DataIniciReal { get; set; }

        public DateTime DataFiReal { get; set; }

        public Guid AgentInstructorId { get; set; }

        public EstatPractica Estat { get; set; }

        public string NomAlumne { get; set; }

        public string NomInstructor { get; set; }

        public string TornInstructor { get; set; }

        public string Tasques { get; set; }

        public string Observacions { get; set; }

        public string Comentaris { get; set; }

        public bool SocInstructor { get; set; }

        public string TipusCurs { get; set; }

        public string MotiuAnulacio { get; set; }
    }
}
