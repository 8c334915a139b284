/*
 * Detail of one guardia: person, task, short and long mobile numbers, mail and team. Start and end
 * are strings rather than dates, so any parsing is left to the caller.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class GuardiaEntry
    {
        public string CognomsINom { get; set; }

        public string Tasca { get; set; }

        public string MobilCurt { get; set; }

        public string MobilLlarg { get; set; }

        public string Correu { get; set; }

        public string Equipo { get; set; }

        public string InicioGuardia { get; set; }

        public string FinGuardia { get; set; }
    }
}
