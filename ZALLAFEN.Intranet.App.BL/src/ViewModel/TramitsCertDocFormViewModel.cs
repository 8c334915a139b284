/*
 * Backs the form for a certificate or documentation request. The two constructors pass the form
 * title and the Certificat request type to TramitsBaseFormViewModel, one with the Guid of an
 * existing request and one without. LoadTramit fetches that request through TramitsManager and
 * copies its status, reasons, request type and both attachment lists into bindable properties.
 */
using System;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.BL.Constant;
using System.Linq;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Models;
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitsCertDocFormViewModel : Tramits.TramitsBaseFormViewModel
    {
        private string TipusSolicitud_ { get; set; }
        /// <summary>
        /// Holds the request type as display text; the setter raises a change notification only
        /// when the new string differs, so assigning the same value twice notifies once.
        /// </summary>
        public string TipusSolicitud
        {
            get
            {
                return this.TipusSolicitud_;
            }
            set
            {
                if (this.TipusSolicitud_ != value)
                {
                    this.TipusSolicitud_ = value;
                    this.NotifyPropertyChanged("TipusSolicitud");
                }
            }
        }

        public TramitsCertDocFormViewModel(Guid id, string fromPage)
            : base(id, fromPage, "Sol·licitud de certificats o documentació", Models.Tramits.TipusTramit.Certificat)
        {
        }

        public TramitsCertDocFormViewModel(string fromPage)
            : base(fromPage, "Sol·licitud de certificats o documentació", Models.Tramits.TipusTramit.Certificat)
        {
        }

        /// <summary>
        /// Records a visit under TramitNou whether the form shows a new request or an existing one.
        /// </summary>
        protected override void OnAppearing(object obj)
        {
            this.TrackPage(Constant.App.Page.TramitNou);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override async Task LoadTramit(Guid id)
        {
            var tramitCertDoc = await TramitsManager.GetTramitCertificats(id);

            // The user name comes from local storage, not from the fetched request record.
            this.Usuari = ServiceFactory.InternalStorageService.Name;
            this.TipusTramit = tramitCertDoc.TipusTramit;
            this.EstatTramit = tramitCertDoc.EstatTramit;
            this.HasEstatTramit = true;
            // True only when the reason has non-whitespace text: a reason of "  " gives false,
            // while the property below still receives the spaces.
            this.HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramitCertDoc.MotiuAprovacioDenegacio);
            this.MotiuAprovacioDenegacio = tramitCertDoc.MotiuAprovacioDenegacio;
            this.MotiuSolicitud = tramitCertDoc.MotiuSolicitud;
            // A request with no stored type leaves it null (no type selected); the display text
            // comes from GetName rather than ToString.
            this.TipusSolicitud = tramitCertDoc.TipusSolicitud?.GetName();

            // A null document list becomes an empty collection rather than null; each document
            // maps to a view model built from its name and id.
            var adjunts = tramitCertDoc.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(adjunts ?? new List<AttachmentViewModel>());
            var adjuntsAprovador = tramitCertDoc.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(adjuntsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
