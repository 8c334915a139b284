/*
 * Identifies a file by Guid and name, together with its date.
 */
using System;

namespace ZALLAFEN.Intranet.App.Models.Avisos
{
    public class Document
    {
        public Guid Id { get; set; }

        public string FileName { get; set; }

        public DateTime Date { get; set; }
    }
}
