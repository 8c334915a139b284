/*
 * One phase of a Relator avis: name, description and date, all as text.
 */
namespace ZALLAFEN.Intranet.App.Models.Relator
{
    public class FaseAvisEntry
    {
        public string Nom { get; set; }

        public string Descripcio { get; set; }

        public string Data { get; set; }
    }
}
