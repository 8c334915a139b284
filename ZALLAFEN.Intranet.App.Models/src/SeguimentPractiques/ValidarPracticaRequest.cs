/*
 * Asks to validate the practica with this Id, adding Comentaris.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.SeguimentPractiques
{
    public class ValidarPracticaRequest
    {
        public Guid Id { get; set; }

        public string Comentaris { get; set; }
    }
}
