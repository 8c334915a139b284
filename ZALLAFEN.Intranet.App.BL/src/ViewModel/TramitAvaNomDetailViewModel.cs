/*
 * Shows one salary-advance request. LoadTramit is a base-class override that fetches the record by
 * id and copies its fields into bindable properties. These include the amount as formatted text
 * and both the requester's and the approver's attachments. Of the page-lifecycle overrides, only
 * appearing does anything, and it records a page view.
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
    public class TramitAvaNomDetailViewModel : BaseTramitDetailViewModel
    {
        /// <summary>
        /// Exactly two decimals and no group separator (FormatUtility.NumberFormatInfo's decimal
        /// separator is a comma, so a comma group separator would read as a second decimal one):
        /// 1234.5 becomes 1234,50.
        /// </summary>
        private const string TWO_DECIMALS = "F2";
        private string Quantitat_ { get; set; }
        public string Quantitat
        {
            get { return Quantitat_; }
            set
            {
                // Notifies only when the text changes, so reloading the same record raises no
                // extra Quantitat event.
                if (Quantitat_ == value) { return; }
                Quantitat_ = value; NotifyPropertyChanged("Quantitat");
            }
        }
        private string Telefon_ { get; set; }
        public string Telefon
        {
            get { return Telefon_; }
            set
            {
                if (Telefon_ == value) { return; }
                Telefon_ = value; NotifyPropertyChanged("Telefon");
            }
        }

        public TramitAvaNomDetailViewModel(Guid id, string fromPage) : base(id, fromPage)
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
            TramitEntryAvancamentNomina tramit = await TramitsManager.GetTramitAvancamentNomina(id);
            // Usuari comes from the stored signed-in name, not from the request record.
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tramit.TipusTramit;
            EstatTramit = tramit.EstatTramit;
            HasEstatTramit = true;
            // True only when the reason has visible text: null, "" and "   " all give false.
            HasMotiuAprovacioDenegacio = (!string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio));
            MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramit.MotiuSolicitud;
            // Telefon is filled from the record's Mobil field.
            Telefon = tramit.Mobil;
            Quantitat = tramit.Quantitat.ToString(TWO_DECIMALS,FormatUtility.NumberFormatInfo);
            // With a null document list, ?.Select yields null and ?? substitutes an empty list, so
            // Attachments is always a collection, possibly empty; the approver's documents go the
            // same way.
            IEnumerable<AttachmentViewModel> attachments = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(attachments ?? new List<AttachmentViewModel>());
            IEnumerable<AttachmentViewModel> attachmentsAprovador = tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(attachmentsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
