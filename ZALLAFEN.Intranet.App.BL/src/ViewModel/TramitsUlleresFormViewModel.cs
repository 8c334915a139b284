/*
 * Backs the glasses request form. The constructors pass the title and the PeticioUlleres type to
 * the base, with or without the Guid of an existing request. Permit type, phone and date are
 * bindable properties that notify only when their value changes. LoadTramit fills them, along with
 * the status, the reasons and both attachment lists, from the request fetched through
 * TramitsManager.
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
    public class TramitsUlleresFormViewModel : Tramits.TramitsBaseFormViewModel
    {
        private string TipusPermis_ { get; set; }
        /// <summary>
        /// Holds the permit type as the enum's ToString text, or null when the request stored none.
        /// </summary>
        public string TipusPermis
        {
            get
            {
                return this.TipusPermis_;
            }
            set
            {
                if (this.TipusPermis_ != value)
                {
                    this.TipusPermis_ = value;
                    this.NotifyPropertyChanged("TipusPermis");
                }
            }
        }

        private string Telefon_ { get; set; }
        public string Telefon
        {
            get
            {
                return this.Telefon_;
            }
            set
            {
                if (this.Telefon_ != value)
                {
                    this.Telefon_ = value;
                    this.NotifyPropertyChanged("Telefon");
                }
            }
        }

        private DateTime Data_ { get; set; }
        /// <summary>
        /// The setter compares DateTime values, so assigning the same date and time again raises no
        /// notification.
        /// </summary>
        public DateTime Data
        {
            get
            {
                return this.Data_;
            }
            set
            {
                if (this.Data_ != value)
                {
                    this.Data_ = value;
                    this.NotifyPropertyChanged("Data");
                }
            }
        }

        public TramitsUlleresFormViewModel(Guid id, string fromPage)
            : base(id, fromPage, "Petició d'ulleres", Models.Tramits.TipusTramit.PeticioUlleres)
        {
        }

        public TramitsUlleresFormViewModel(string fromPage)
            : base(fromPage, "Petició d'ulleres", Models.Tramits.TipusTramit.PeticioUlleres)
        {
        }

        /// <summary>
        /// Records a visit under TramitNou for both new and existing requests.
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
            var tramitUlleres = await TramitsManager.GetTramitUlleres(id);

            // The user name comes from local storage, not from the fetched request.
            this.Usuari = ServiceFactory.InternalStorageService.Name;
            this.TipusTramit = tramitUlleres.TipusTramit;
            this.EstatTramit = tramitUlleres.EstatTramit;
            this.HasEstatTramit = true;
            // True only for a reason with non-whitespace text; a blank or null reason hides it.
            this.HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramitUlleres.MotiuAprovacioDenegacio);
            this.MotiuAprovacioDenegacio = tramitUlleres.MotiuAprovacioDenegacio;
            this.MotiuSolicitud = tramitUlleres.MotiuSolicitud;
            // A request with no stored permit type leaves it null, so no permit type is selected.
            this.TipusPermis = tramitUlleres.TipusPermis?.ToString();
            // A request with no stored date shows the local current time at load instead of an
            // unset value.
            this.Data = tramitUlleres.Data ?? DateTime.Now;
            this.Telefon = tramitUlleres.Mobil;

            // Null attachment lists become empty collections; each document becomes a view model
            // with its name and id.
            var adjunts = tramitUlleres.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(adjunts ?? new List<AttachmentViewModel>());
            var adjuntsAprovador = tramitUlleres.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(adjuntsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
