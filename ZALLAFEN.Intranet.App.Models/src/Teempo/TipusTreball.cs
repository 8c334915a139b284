/*
 * A TipusTreball choice as an int Id and a Descripcio text.
 */
namespace ZALLAFEN.Intranet.App.Models.Teempo
{
    public class TipusTreball
    {
        public int Id { get; set; }

        public string Descripcio { get; set; }
    }
}
