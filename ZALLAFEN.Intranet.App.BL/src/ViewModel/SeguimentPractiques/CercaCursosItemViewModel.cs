/*
 * Builds the display texts of one course row from a CursSummary, choosing the wording by whether
 * the user is the course's instructor or its trainee. All values are plain properties set once in
 * the constructor, with no change notification.
 */
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class CercaCursosItemViewModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string InformacioExtra1 { get; set; }
        public string InformacioExtra2 { get; set; }
        public string InformacioExtraHistoric1 { get; set; }
        public string InformacioExtraHistoric2 { get; set; }
        public string Icon { get; set; }
        public CercaCursosItemViewModel(CursSummary curs)
        {
            Id = curs.Id;
            Name = curs.Tipus;
            // Instructor rows name the trainee and count practices awaiting validation: 3 gives "3
            // pràctiques per validar", 1 gives the singular, and 0 takes the plural branch.
            if (curs.SocInstructor)
            {
                InformacioExtra1 = $"Alumne: {curs.NomAlumne}";
                InformacioExtra2 = curs.NumeroPractiquesPendentsValidar != 1 ? $"{curs.NumeroPractiquesPendentsValidar} pràctiques per validar" : "1 pràctica per validar";
                InformacioExtraHistoric1 = InformacioExtra1;
                InformacioExtraHistoric2 = curs.NumeroPractiques != 1 ? $"{curs.NumeroPractiques} pràctiques" : "1 pràctica";
                Icon = "ic_curs.png";
            }
			else
			{
                InformacioExtra1 = curs.NumeroPractiques != 1 ? $"{curs.NumeroPractiques} pràctiques" : "1 pràctica";
                // Pending hours over total hours; 5 pending of 20 gives "5/20 hores per
                // realitzar".
                InformacioExtra2 = $"{curs.TotalHoresPractiquesPendents}/{curs.TotalHoresPractiques} hores per realitzar";
                InformacioExtraHistoric1 = InformacioExtra1;
                // Trainee rows have no second historic line, so it is set to an empty string
                // rather than left null.
                InformacioExtraHistoric2 = "";
                Icon = "ic_alumne.png";
            }
        }
    }
}
