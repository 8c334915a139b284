/*
 * Backs the form for a payroll-advance request, adding a phone field and an amount field to the
 * shared request-form base class. Both fields notify bound views only when the value actually
 * changes. The constructor taking an id passes it to the base, and the one without passes none.
 * The `LoadTramit` override fetches the stored request through `TramitsManager` and copies its
 * fields, its own attachments and the approver's attachments into bindable properties.
 * `OnAppearing` records a page view; disappearing and rotation do nothing.
 */
using System;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.ViewModel.Tramits;
using ZALLAFEN.Intranet.App.Models;
using System.Linq;
using ZALLAFEN.Intranet.App.Utils;
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitAvaNomFormViewModel : TramitsBaseFormViewModel
    {
        private string Telefon_ { get; set; }
        public string Telefon 
        {
            get
            {
                return Telefon_;
            }

            set
            {
                // Assigning an equal string raises no notification, so reloading unchanged data
                // causes no redundant refresh.
                if (Telefon_ != value)
                {
                    Telefon_ = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string Quantitat_ { get; set; }
        public string Quantitat
        {
            get
            {
                return Quantitat_;
            }

            set
            {
                if (Quantitat_ != value)
                {
                    Quantitat_ = value;
                    NotifyPropertyChanged();
                }
            }
        }		

        /// <summary>
        /// Both constructors give the base the same title and request type, so they differ only in
        /// whether an id is supplied.
        /// </summary>
        public TramitAvaNomFormViewModel(Guid id, string fromPage)
            : base(id, fromPage, "Avançament de nòmina", Models.Tramits.TipusTramit.AvancamentNomina) { }

        public TramitAvaNomFormViewModel(string fromPage)
            : base(fromPage, "Avançament de nòmina", Models.Tramits.TipusTramit.AvancamentNomina) { }
        protected override void OnAppearing(object obj)
        {
            // Both new and existing requests are tracked under the `TramitNou` page constant.
            TrackPage(Constant.App.Page.TramitNou);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override async Task LoadTramit(Guid id)
        {
            var tramitEntry = await TramitsManager.GetTramitAvancamentNomina(id);
            // The user name comes from local storage, not from the fetched entry.
            Usuari = this.ServiceFactory.InternalStorageService.Name;
            TipusTramit = tramitEntry.TipusTramit;
            EstatTramit = tramitEntry.EstatTramit;
            HasEstatTramit = true;
            // A null, empty or whitespace-only reason hides the section; for example, "  " still
            // gets copied into `MotiuAprovacioDenegacio`.
            HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramitEntry.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tramitEntry.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramitEntry.MotiuSolicitud;
            Telefon = tramitEntry.Mobil;
            // Two decimals and no group separator in the app's number format, so 1234.5 becomes
            // "1234,50", which the form parses back when it is saved.
            Quantitat = tramitEntry.Quantitat.ToString("F2", FormatUtility.NumberFormatInfo);   
            // A null document list becomes an empty collection, never null, so bindings always
            // receive a collection; each item keeps the document's name and id.
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(tramitEntry.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument))
                    ?? new List<AttachmentViewModel>());
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(tramitEntry.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument))
                    ?? new List<AttachmentViewModel>());
        }
    }
}
