/*
 * One entry of MyInfo.Familiars, holding a Parentiu and a Nom as plain text.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class Familiar
    {
        public string Parentiu { get; set; }

        public string Nom { get; set; }
    }
}
