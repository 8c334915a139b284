using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Utils
{
    /// <summary>
    /// Gives each employee code a colour of its own for the circle behind the initials: the same
    /// code always gets the same colour.
    /// </summary>
    public class ColorFactory
    {
        private static readonly string[] Palette =
        {
            "#4fc1e9", "#a0d468", "#ffce54", "#fc6e51", "#ac92ec", "#48cfad", "#ec87c0", "#5d9cec"
        };

        public Color FromCode(string code)
        {
            int sum = 0;
            foreach (char c in code ?? string.Empty)
            {
                sum += c;
            }
            return Color.FromHex(Palette[sum % Palette.Length]);
        }
    }
}
