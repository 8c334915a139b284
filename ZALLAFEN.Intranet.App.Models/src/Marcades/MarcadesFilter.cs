/*
 * Query for marcades by a single Date, with no range or person given.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Marcades
{
    public class MarcadesFilter
    {
        public DateTime Date { get; set; }
    }
}
