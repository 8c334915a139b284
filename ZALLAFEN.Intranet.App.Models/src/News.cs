/*
 * One news item: an Int32 Id, a title, short and full descriptions and a publication date. It also
 * has Days as text and TsDays as a number, flags for a picture and a document, a link and a
 * document name.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class News
    {
        public Int32 Id { get; set; }

        public String Title { get; set; }
        
        public String DescriptionShort { get; set; }

        public String DescriptionFull { get; set; }

        public DateTime PublicationDate { get; set; }

        public String Days { get; set; }

        public Int32 TsDays { get; set; }

        public Boolean HasPicture { get; set; }

        public Boolean HasDocument { get; set; }

        public String Link { get; set; }

        public String DocumentName { get; set; }
    }
}
