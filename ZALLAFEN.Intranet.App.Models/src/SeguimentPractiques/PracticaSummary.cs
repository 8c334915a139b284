/*
 * List row for one practica, close to PracticaEntry but without tasks, remarks and comments, and
 * with Propera and Futura flags. Estat is a byte rather than EstatPractica, so it carries the
 * enum's number, for example 3 for Validada. A cast such as (EstatPractica)Estat gives the name
 * back, and 0 or any value above 5 maps to no member.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class PracticaSummary
    {
        public Guid Id { get; set; }

        public Guid CursId { get; set; }

        public DateTime DataIniciPrevista { get; set; }

        public DateTime DataFiPrevista { get; set; }

        public DateTime DataIniciReal { get; set; }

        public DateTime DataFiReal { get; set; }

        public Guid AgentInstructorId { get; set; }

        public byte Estat { get; set; }

        public bool Propera { get; set; }

        public bool Futura { get; set; }

        public string NomInstructor { get; set; }

        public string TornInstructor { get; set; }

        public string NomAlumne { get; set; }

        public bool SocInstructor { get; set; }

        public string TipusCurs { get; set; }

        public string MotiuAnulacio { get; set; }
    }
}
