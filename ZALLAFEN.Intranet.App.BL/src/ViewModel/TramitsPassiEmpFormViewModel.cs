/*
 * Backs the form for an employee or family member pass request. The constructors pass the title
 * and the PassiEmpleatOFamiliar type to the base, with or without the Guid of an existing request.
 * Each editable field is a private auto-property wrapped by a public one that notifies only on
 * change. TipusPassi also drives ShowFamiliar, which tells the view whether the family member's
 * name fields apply. LoadTramit fetches the request through TramitsManager and fills these fields,
 * the status and reasons, and both attachment lists.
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
    public class TramitsPassiEmpFormViewModel : Tramits.TramitsBaseFormViewModel
    {
        private bool ShowFamiliar_ { get; set; }
        /// <summary>
        /// True only while TipusPassi holds the text of TipusPassi.Familiar; within this class it
        /// is set only from the TipusPassi setter and from LoadTramit.
        /// </summary>
        public bool ShowFamiliar
        {
            get
            {
                return this.ShowFamiliar_;
            }
            set
            {
                if (this.ShowFamiliar_ != value)
                {
                    this.ShowFamiliar_ = value;
                    this.NotifyPropertyChanged("ShowFamiliar");
                }
            }
        }

        private string FamiliarNom_ { get; set; }
        /// <summary>
        /// Name fields of the family member; LoadTramit fills them from the request's Nom, Cognom1
        /// and Cognom2.
        /// </summary>
        public string FamiliarNom
        {
            get
            {
                return this.FamiliarNom_;
            }
            set
            {
                if (this.FamiliarNom_ != value)
                {
                    this.FamiliarNom_ = value;
                    this.NotifyPropertyChanged("FamiliarNom");
                }
            }
        }

        private string FamiliarPrimerCognom_ { get; set; }
        public string FamiliarPrimerCognom
        {
            get
            {
                return this.FamiliarPrimerCognom_;
            }
            set
            {
                if (this.FamiliarPrimerCognom_ != value)
                {
                    this.FamiliarPrimerCognom_ = value;
                    this.NotifyPropertyChanged("FamiliarPrimerCognom");
                }
            }
        }

        private string FamiliarSegonCognom_ { get; set; }
        public string FamiliarSegonCognom
        {
            get
            {
                return this.FamiliarSegonCognom_;
            }
            set
            {
                if (this.FamiliarSegonCognom_ != value)
                {
                    this.FamiliarSegonCognom_ = value;
                    this.NotifyPropertyChanged("FamiliarSegonCognom");
                }
            }
        }

        private string TipusPassi_ { get; set; }
        /// <summary>
        /// Holds the pass type as the enum's ToString text, so the checks against it are string
        /// comparisons with member names such as "Familiar".
        /// </summary>
        public string TipusPassi
        {
            get
            {
                return this.TipusPassi_;
            }
            set
            {
                if (this.TipusPassi_ != value)
                {
                    this.TipusPassi_ = value;
                    this.NotifyPropertyChanged("TipusPassi");
                    // Runs after the TipusPassi notification and only when the value changed.
                    // Setting "Familiar" makes ShowFamiliar true, and switching to "Empleat" makes
                    // it false, which raises its own notification.
                    ShowFamiliar = this.TipusPassi == Models.Tramits.TipusPassi.Familiar.ToString();
                }
            }
        }

        private string Telefon_ { get; set; }
        /// <summary>
        /// Filled from the request's Mobil field on load.
        /// </summary>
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

        private string Comentaris_ { get; set; }
        public string Comentaris
        {
            get
            {
                return this.Comentaris_;
            }
            set
            {
                if (this.Comentaris_ != value)
                {
                    this.Comentaris_ = value;
                    this.NotifyPropertyChanged("Comentaris");
                }
            }
        }

        public TramitsPassiEmpFormViewModel(Guid id, string fromPage)
            : base(id, fromPage, "Passi empleat o familiar", Models.Tramits.TipusTramit.PassiEmpleatOFamiliar)
        {
        }

        public TramitsPassiEmpFormViewModel(string fromPage)
            : base(fromPage, "Passi empleat o familiar", Models.Tramits.TipusTramit.PassiEmpleatOFamiliar)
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
            var tramitPassi = await TramitsManager.GetTramitPassi(id);

            // The user name comes from local storage, not from the fetched request.
            this.Usuari = ServiceFactory.InternalStorageService.Name;
            this.TipusTramit = tramitPassi.TipusTramit;
            this.EstatTramit = tramitPassi.EstatTramit;
            this.HasEstatTramit = true;
            // True only when the approval or denial reason has non-whitespace text.
            this.HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramitPassi.MotiuAprovacioDenegacio);
            this.MotiuAprovacioDenegacio = tramitPassi.MotiuAprovacioDenegacio;
            // A request with no stored reason leaves it null, so no reason is selected.
            this.MotiuSolicitud = tramitPassi.MotiuSolicitud?.GetName();
            // A request with no stored pass type is shown as Empleat, so ShowFamiliar ends up
            // false for it.
            this.TipusPassi = (tramitPassi.TipusPassi ?? Models.Tramits.TipusPassi.Empleat).ToString();
            // Repeats the derivation from the TipusPassi setter, so ShowFamiliar matches the
            // loaded type even when TipusPassi already held that same text and its setter returned
            // early.
            this.ShowFamiliar = this.TipusPassi == Models.Tramits.TipusPassi.Familiar.ToString();
            this.FamiliarNom = tramitPassi.Nom;
            this.FamiliarPrimerCognom = tramitPassi.Cognom1;
            this.FamiliarSegonCognom = tramitPassi.Cognom2;
            this.Telefon = tramitPassi.Mobil;
            this.Comentaris = tramitPassi.Comentaris;

            // Null attachment lists, whether the requester's or the approver's, become empty
            // collections; each document becomes a view model with its name and id.
            var adjunts = tramitPassi.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(adjunts ?? new List<AttachmentViewModel>());
            var adjuntsAprovador = tramitPassi.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            this.AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(adjuntsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
