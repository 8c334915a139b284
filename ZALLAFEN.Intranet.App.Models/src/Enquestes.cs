/*
 * One entry with a Title, a URL and a DataIni to DataFi date range.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models
{
    public class Enquestes
    {
        public String Title { get; set; }

        public String URL { get; set; }

        public DateTime DataIni { get; set; }

        public DateTime DataFi { get; set; }
    }
}
