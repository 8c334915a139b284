/*
 * Holds the values one validation row needs for display: an area, its state and colour, an
 * optional reason, and its attachments.
 */
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitValidacioEntry
    {
        public string AreaName { get; set; }
        public string EstatTramit { get; set; }
        public string MotiuValidacio { get; set; }
        public bool ShowMotiuValidacio { get; set; }
        public bool ShowAttachmentsValidacions { get; set; }
        public bool ShowDocumentsValidacio { get; set; }
        /// <summary>
        /// Show and hide flags are set independently, so nothing here keeps them opposite.
        /// </summary>
        public bool HideAttachmentsValidacions { get; set; }
        public string EstatColorValidacio { get; set; }
        public List<AttachmentViewModel> AttachmentsValidacions { get; set; }
    }
}
