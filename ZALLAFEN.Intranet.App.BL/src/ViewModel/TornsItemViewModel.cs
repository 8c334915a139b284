/*
 * Holds one person's data for a list item and derives display and search values from the stored
 * fields: a normalized name, a picture address built from Mail, a fallback department label and a
 * combined mail and phone line.
 */
using ZALLAFEN.Intranet.App.BL.Constant;

using Xamarin.Forms;

using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TornsItemViewModel
    {
        #region Properties

        public string Code { get; set; }

        public string Usuari { get; set; }

        private string CognomsINom_ { get; set; }

        private string CognomsINomNormalized_ { get; set; }

        public string CognomsINom {
            get
            {
                return CognomsINom_;
            }
            set
            {
                CognomsINom_ = value;
                // Stores a lowercased, accent-free copy for matching; the value must not be null,
                // since ToLower is called on it.
                CognomsINomNormalized_ = TextUtility.RemoveAccents(value.ToLower());
            }
        }

        public string CognomsINomNormalized {
            get
            {
                return CognomsINomNormalized_;
            }
        }

        public Color Color { get; set; }

        public string Picture => $"https://wapi.example:8443/ZALLAFEN.Intranet.App.WS/Dades/Picture?email={Mail}";

        public bool HasPicture { get; set; }

        public bool NotHasPicture => !HasPicture;

        private string Departament_ { get; set; }

        public string Departament {
            get
            {
                // Null, empty or whitespace-only values show a placeholder label instead.
                if (!string.IsNullOrWhiteSpace(Departament_)) return Departament_;
                return "Departament no disponible";
            }
            set
            {
                Departament_ = value;
            }
        }

        public string Mail { get; set; }

        public string Phone { get; set; }

        /// <summary>
        /// For Mail "m" and Phone "5" this yields "m · 5"; empty parts still keep the separator.
        /// </summary>
        public string CorreuITelefon => $"{Mail} · {Phone}";
        #endregion
    }
}
