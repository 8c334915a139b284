/*
 * Builds the texts of one row in the finished-course history from a CursSummary. Instructor rows
 * show the trainee's name and practice count, while trainee rows show only the count and leave the
 * second line empty.
 */
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class HistoricCursosItemViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string InformacioExtra1 { get; set; }
        public string InformacioExtra2 { get; set; }
        public string Icon { get; set; }
        public HistoricCursosItemViewModel(CursSummary curs)
        {
            Id = curs.Id;
            Name = curs.Tipus;
            if (curs.SocInstructor)
            {
                InformacioExtra1 = $"Alumne: {curs.NomAlumne}";
                // Any count other than 1, including 0, uses the plural form.
                InformacioExtra2 = curs.NumeroPractiques != 1 ? $"{curs.NumeroPractiques} pràctiques" : "1 pràctica";
                Icon = "ic_curs.png";
			}
			else
			{
                InformacioExtra1 = curs.NumeroPractiques!=1?$"{curs.NumeroPractiques} pràctiques":"1 pràctica";
                InformacioExtra2 = "";
                Icon = "ic_alumne.png";
            }
        }
    }
}
