/*
 * Holds the display fields shared by Relator notice cards and works out which line icons to show.
 * A derived class calls SetLinia, which splits Linia and DetallLinia into codes; each flag such as
 * S1 or R50 then checks for its exact code, and the four Has...LineIcons properties group the
 * flags into icon rows.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Relator
{
    /// <summary>
    /// What a Relator card shows of a notice: the line, the last phase and one flag per line code
    /// found in Linia or DetallLinia, which shows that line's icon.
    /// </summary>
    public class RelatorAvisViewModel : BindableViewModel
    {
        private string[] Linies_ = new string[0];

        public string LiniaIcon { get; protected set; }
        public string LiniaName { get; protected set; }
        public string Data { get; protected set; }
        public string Titol { get; protected set; }
        public string FaseName { get; protected set; }
        public string FaseDescription { get; protected set; }

        protected void SetLinia(string linia, string detallLinia)
        {
            // Example: linia S1 and detallLinia s33-R50 / L6 give S1 S33-R50 / L6 in upper case,
            // split into S1, S33, R50 and L6; a null part only adds a space and an empty piece
            // that no flag asks for.
            Linies_ = Regex.Split($"{linia} {detallLinia}".ToUpperInvariant(), "[^A-Z0-9]+");
            LiniaName = string.IsNullOrEmpty(detallLinia) ? linia : detallLinia;
        }

        /// <summary>
        /// Matching is exact: S33 in the text sets S33 but not S3, and R50 does not set R5.
        /// </summary>
        private bool Has(string code) => Linies_.Contains(code);

        public bool S1 => Has("S1");
        public bool S2 => Has("S2");
        public bool S3 => Has("S3");
        public bool S33 => Has("S33");
        public bool S4 => Has("S4");
        public bool S5 => Has("S5");
        public bool S55 => Has("S55");
        public bool S6 => Has("S6");
        public bool S7 => Has("S7");
        public bool S8 => Has("S8");
        public bool S9 => Has("S9");
        public bool L6 => Has("L6");
        public bool L7 => Has("L7");
        public bool L8 => Has("L8");
        public bool L12 => Has("L12");
        public bool R5 => Has("R5");
        public bool R50 => Has("R50");
        public bool R6 => Has("R6");
        public bool R60 => Has("R60");
        public bool OE => Has("OE");

        public bool HasFirstLineIcons => L6 || L7 || L12 || S6 || S7;
        public bool HasSecondLineIcons => S1 || S2 || S5 || S55;
        public bool HasThirdLineIcons => L8 || R5 || R50 || R6 || R60;
        public bool HasFourthLineIcons => S3 || S33 || S4 || S8 || S9;
    }
}
