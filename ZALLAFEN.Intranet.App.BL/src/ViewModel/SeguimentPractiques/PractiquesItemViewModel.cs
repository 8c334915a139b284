/*
 * Turns one PracticaSummary into the strings, colour and icon for a single row of a practice list.
 * Every value is copied once in the constructor, and no property raises change notifications, so
 * later changes to the summary are not seen. EstatColor and EstatIcon decide in the same order:
 * first an upcoming session seen by someone who is not its instructor, then a future session, and
 * only after that the state. The text lines depend on the viewer's role.
 */
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    public class PractiquesItemViewModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string DateInici { get; set; }

        public string DateFins { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// The first matching check wins: a Propera session with Estat Validada seen by a
        /// non-instructor gets "#cdd1da", not green. A null or unlisted Estat falls through the
        /// switch to white.
        /// </summary>
        public Color EstatColor
        {
            get
            {
                if (Propera && !SocInstructor)
                {
                    return Color.FromHex("#cdd1da");
                }
                if (Futura)
                {
                    return Color.White;
                }
                switch (Estat)
                {
                    case EstatPractica.Pendent:
                        return Color.FromHex("#cdd1da");
                    case EstatPractica.Realitzada:
                        return Color.FromHex("#cdd1da");
                    case EstatPractica.Validada:
                        return Color.FromHex("#a0d468");
                    case EstatPractica.Rebutjada:
                        return Color.FromHex("#fd5c62");
                    case EstatPractica.Anulada:
                        return Color.White;
                }
                return Color.White;
            }
        }

        /// <summary>
        /// Uses the same order as EstatColor, so a Futura session has no icon whatever its state,
        /// unless the Propera and non-instructor check matches first.
        /// </summary>
        public string EstatIcon
        {
            get
            {
                if (Propera && !SocInstructor)
                {
                    return "ic_destacat.png";
                }
                if(Futura)
                {
                    return "";
                }
                switch (Estat)
                {
                    case EstatPractica.Pendent:
                        return "ic_estat_edicio.png";
                    case EstatPractica.Realitzada:
                        return "ic_proxim.png";
                    case EstatPractica.Validada:
                        return "ic_estat_aprobat.png";
                    case EstatPractica.Rebutjada:
                        return "ic_estat_rebutjat.png";
                    case EstatPractica.Anulada:
                        return "ic_trash.png";
                }
                return "";
            }
        }

        /// <summary>
        /// This is nullable, but the constructor always assigns it, so it is null only if a caller
        /// sets it later.
        /// </summary>
        public EstatPractica? Estat { get; set; }

        public bool Propera { get; set; }

        public bool Futura { get; set; }

        public string NomInstructor { get; set; }
        public string TornInstructor { get; set; }

        public string NomAlumne { get; set; }
        public string InformacioExtra1 { get; set; }
        public string InformacioExtra2 { get; set; }
        public string InformacioExtra3 { get; set; }

        public bool SocInstructor { get; set; }
        public bool EstaAnulada { get; set; }

        public PractiquesItemViewModel(PracticaSummary practica)
        {
            Id = practica.Id;
            // Name shows the full start date and time but only the hour and minute of the end.
            Name = "Pràctica " + practica.DataIniciReal.ToString("dd/MM/yyyy HH:mm") + " a " + practica.DataFiReal.ToString("HH:mm");
            DateInici = practica.DataIniciReal.ToString("dd/MM/yyyy HH:mm");
            DateFins = practica.DataFiReal.ToString("dd/MM/yyyy HH:mm");
            NomInstructor = practica.NomInstructor;
            TornInstructor = "Torn: " + practica.TornInstructor;
            // Color is always white here; the colour that depends on state comes from EstatColor
            // instead.
            Color = Color.White;
            // The summary state is cast to EstatPractica, so it must share numeric values with
            // it; an unknown number gives no icon and a white colour.
            Estat = (EstatPractica)practica.Estat;
            Propera = practica.Propera;
            Futura = practica.Futura;
            SocInstructor = practica.SocInstructor;
            NomAlumne = practica.NomAlumne;
            InformacioExtra1 = practica.TipusCurs;
            // An instructor sees "Alumne: <student>", and anyone else sees "Instructor:
            // <instructor>".
            InformacioExtra2 = SocInstructor ? string.Format("Alumne: {0}", practica.NomAlumne) : string.Format("Instructor: {0}", practica.NomInstructor);
            InformacioExtra3 = string.Format("Motiu anul·lació: {0}", string.IsNullOrEmpty(practica.MotiuAnulacio) ? "-" : practica.MotiuAnulacio);
            // EstaAnulada compares the raw integer with Anulada's value and is fixed at
            // construction, unlike the computed property in the detail view.
            EstaAnulada = practica.Estat == (int)EstatPractica.Anulada;
        }
    }
}
