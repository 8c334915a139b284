/*
 * Plain list-row data for one guardia entry; setting a property raises no change notification.
 * Picture builds an image address from Correu, inserted without escaping. Departament and Equipo
 * return fixed Catalan placeholder text when their stored value is null, empty or whitespace.
 */
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class GuardiesItemViewModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string CognomsINom { get; set; }
        public Color Color { get; set; }
        public string Picture => $"https://intranet-api.example:8443/ZALLAFEN.Intranet.App.WS/Dades/Picture?email={Correu}";
        public bool HasPicture { get; set; }
        /// <summary>
        /// Negation of HasPicture, for bindings that need the opposite flag.
        /// </summary>
        public bool NotHasPicture => !HasPicture;
        public string Correu { get; set; }
        string Departament_;
        public string Departament
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Departament_)) return Departament_;
                return "Departament no disponible";
            }
            set
            {
                // Stores the raw value; the fallback applies only on read, so a later non-blank
                // value replaces it.
                Departament_ = value;
            }
        }

        string Equipo_;
        public string Equipo
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Equipo_)) return Equipo_;
                return "Equip no disponible";
            }
            set
            {
                Equipo_ = value;
            }
        }

        public string InicioGuardia { get; set; }
        public string FinGuardia { get; set; }
    }
}
