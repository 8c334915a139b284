using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// One instructor of the pickers, with the shift he works on the chosen day; HoraIni and
    /// HoraFi are the hours the shift starts and ends.
    /// </summary>
    public class InstructorItemViewModel
    {
        public Guid Id { get; set; }
        public string Nom { get; set; }
        public string Torn { get; set; }
        public int HoraIni { get; set; }
        public int HoraFi { get; set; }

        public InstructorItemViewModel(InstructorEntry instructor)
        {
            Id = instructor.Id;
            Nom = instructor.NomComplert;
            Torn = instructor.Torn;
            HoraIni = instructor.horaIni;
            HoraFi = instructor.horaFi;
        }

        /// <summary>
        /// A night shift ends the next day, e.g. 22 to 6 holds 23:00 and 05:00.
        /// </summary>
        public bool DinsTorn(TimeSpan hora)
        {
            TimeSpan inici = TimeSpan.FromHours(HoraIni), fi = TimeSpan.FromHours(HoraFi);
            return inici <= fi ? hora >= inici && hora <= fi : hora >= inici || hora <= fi;
        }
    }
}
