/*
 * One person's directory contact, with name, desk phone and extension, mail and mobile as plain
 * text.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class DirectoryEntry
    {
        public string NomICognoms { get; set; }

        public string Telefon { get; set; }

        public string TelefonExtensio { get; set; }

        public string Mail { get; set; }

        public string Mobil { get; set; }
    }
}
