/*
 * Identifies one file attached to an AvisEntry by its Guid and file name.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Avisos
{
    public class AvisDocument
    {
        public Guid Id { get; set; }

        public string FileName { get; set; }
    }
}
