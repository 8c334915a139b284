/*
 * A Colectiu with an int Id, a description and a TipoTrabajoId that may be null.
 */
namespace ZALLAFEN.Intranet.App.Models.Teempo
{
    public class Colectiu
    {
        public int Id { get; set; }

        public string Descripcion { get; set; }

        public int? TipoTrabajoId { get; set; }
    }
}
