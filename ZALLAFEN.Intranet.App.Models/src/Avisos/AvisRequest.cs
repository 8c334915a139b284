/*
 * Names a single avis by Guid when a request needs only its identity.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Avisos
{
    public class AvisRequest
    {
        public Guid Id { get; set; }
    }
}
