/*
 * Plain filter holding two Guids, CursId and PractidaId, with no checks.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Model
{
    public class SeguimentPractiquesFilter
    {
        public Guid CursId { get; set; }
        public Guid PractidaId { get; set; }
    }
}
