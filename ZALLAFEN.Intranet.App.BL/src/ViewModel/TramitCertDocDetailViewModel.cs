/*
 * Shows one certificate request. LoadTramit fetches the record by id and fills the shared detail
 * properties, TipusSolicitud and both attachment lists. Appearing records a view of the detail
 * page, while disappearing and rotation do nothing.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitCertDocDetailViewModel : BaseTramitDetailViewModel
    {
        private string TipusSolicitud_ { get; set; }
        public string TipusSolicitud
        {
            get { return TipusSolicitud_; }
            set
            {
                // An unchanged value skips the TipusSolicitud notification.
                if (TipusSolicitud_ == value) { return; }
                TipusSolicitud_ = value; NotifyPropertyChanged("TipusSolicitud");
            }
        }
        public TramitCertDocDetailViewModel(Guid id, string fromPage) : base(id, fromPage)
        {
        }
        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TramitDetall);
        }

        protected override void OnDisappearing(object obj)
        {
        }
        protected override void OnDeviceRotated(object obj)
        {

        }

        protected override async Task LoadTramit(Guid id)
        {
            // The fetch completes before any property is set, so an exception here leaves the
            // earlier values in place.
            TramitEntryCertificats tramit = await TramitsManager.GetTramitCertificats(id);
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tramit.TipusTramit;
            EstatTramit = tramit.EstatTramit;
            HasEstatTramit = true;
            HasMotiuAprovacioDenegacio = (!string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio));
            MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramit.MotiuSolicitud;
            // The record's DescriptionTipusSolicitud is what the view shows as the request type.
            TipusSolicitud = tramit.DescriptionTipusSolicitud;

            // Null document lists become empty collections, so neither Attachments nor
            // AttachmentsAprovador is left null.
            IEnumerable<AttachmentViewModel> attachments = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(attachments ?? new List<AttachmentViewModel>());
            IEnumerable<AttachmentViewModel> attachmentsAprovador = tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(attachmentsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
