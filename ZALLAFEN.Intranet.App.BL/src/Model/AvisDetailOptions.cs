/*
 * Plain settings object carrying an Avis Guid plus Read and IsFullScreen flags.
 */
using System;

namespace ZALLAFEN.Intranet.App.BL.Model
{
    public class AvisDetailOptions
    {
        public Guid Id { get; set; }
        public bool Read { get; set; }
        public bool IsFullScreen { get; set; }
    }
}
