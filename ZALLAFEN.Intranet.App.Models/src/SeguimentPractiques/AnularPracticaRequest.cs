/*
 * Asks to cancel the practica with this Id, with Motiu as the reason.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class AnularPracticaRequest
    {
        public Guid Id { get; set; }

        public string Motiu { get; set; }
    }
}
