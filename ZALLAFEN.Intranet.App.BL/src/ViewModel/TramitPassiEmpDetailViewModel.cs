/*
 * Presents one submitted pass request for read-only display. The base detail view model supplies
 * the id, and LoadTramit fetches the pass entry through TramitsManager and maps it onto bindable
 * properties. Besides the fields shared by all request types, it exposes the pass type, phone,
 * comments and a relative's name parts. It also exposes a ShowFamiliar flag derived from the pass
 * type. Every setter raises a change notice only when the new value differs from the stored one.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.Models.Tramits;


namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitPassiEmpDetailViewModel : BaseTramitDetailViewModel
    {
        /// <summary>
        /// Derived rather than fetched: LoadTramit sets it from TipusPassi, so it must be assigned
        /// after TipusPassi.
        /// </summary>
        bool ShowFamiliar_ { get; set; }
        public bool ShowFamiliar
        {
            get
            {
                return ShowFamiliar_;
            }

            set
            {
                // Skipping equal values keeps a reload from raising PropertyChanged for fields
                // that did not change.
                if (ShowFamiliar_ != value)
                {
                    ShowFamiliar_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string FamiliarNom_ { get; set; }
        public string FamiliarNom
        {
            get
            {
                return FamiliarNom_;
            }

            set
            {
                if (FamiliarNom_ != value)
                {
                    FamiliarNom_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string FamiliarPrimerCognom_ { get; set; }
        public string FamiliarPrimerCognom
        {
            get
            {
                return FamiliarPrimerCognom_;
            }

            set
            {
                if (FamiliarPrimerCognom_ != value)
                {
                    FamiliarPrimerCognom_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string FamiliarSegonCognom_ { get; set; }
        public string FamiliarSegonCognom
        {
            get
            {
                return FamiliarSegonCognom_;
            }

            set
            {
                if (FamiliarSegonCognom_ != value)
                {
                    FamiliarSegonCognom_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string TipusPassi_ { get; set; }
        public string TipusPassi
        {
            get
            {
                return TipusPassi_;
            }

            set
            {
                if (TipusPassi_ != value)
                {
                    TipusPassi_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string Telefon_ { get; set; }
        public string Telefon
        {
            get
            {
                return Telefon_;
            }

            set
            {
                if (Telefon_ != value)
                {
                    Telefon_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        string Comentaris_ { get; set; }
        public string Comentaris
        {
            get
            {
                return Comentaris_;
            }

            set
            {
                if (Comentaris_ != value)
                {
                    Comentaris_ = value;
                    NotifyPropertyChanged();
                }
            }
        }



        #region Constructors
        public TramitPassiEmpDetailViewModel(Guid id, String fromPage) : base(id, fromPage)
        {
        }
        #endregion

        #region Handlers
        protected override void OnAppearing(object obj)
        {
            // Records a view under the same page key the other request detail screens use.
            TrackPage(Constant.App.Page.TramitDetall);
        }

        /// <summary>
        /// Empty override: rotation triggers no extra work on this screen.
        /// </summary>
        protected override void OnDeviceRotated(object obj)
        {
        }
        #endregion


        protected override async Task LoadTramit(Guid id)
        {
            // Expects a non-null entry; a null result would throw at the first member access
            // below.
            TramitEntryPassi tram = await TramitsManager.GetTramitPassi(id);

            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tram.TipusTramit;
            EstatTramit = tram.EstatTramit;
            HasEstatTramit = true;
            HasMotiuAprovacioDenegacio = !String.IsNullOrWhiteSpace(tram.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tram.MotiuAprovacioDenegacio;
            // Unlike the other detail screens, the request reason here comes from the entry's
            // description field, not a raw reason field.
            MotiuSolicitud = tram.DescriptionMotiuSolicitud;
            Telefon = tram.Mobil;
            TipusPassi = tram.DescriptionTipusPassi;
            // Compares the pass description text with the enum member's name using ordinal,
            // case-sensitive string equality. A description of exactly "Familiar" sets the flag;
            // any other wording, such as "familiar", clears it. It reads TipusPassi, so it depends
            // on the assignment on the line above.
            ShowFamiliar = TipusPassi == Models.Tramits.TipusPassi.Familiar.ToString();
            // The relative's name parts are copied whatever the pass type; ShowFamiliar does not
            // filter them.
            FamiliarNom = tram.Nom;
            FamiliarPrimerCognom = tram.Cognom1;
            FamiliarSegonCognom = tram.Cognom2;
            Comentaris = tram.Comentaris;

            // When the list is null, ?. yields null and the ?? below substitutes an empty list, so
            // Attachments is never null; the lazy Select runs when the collection is built.
            IEnumerable<AttachmentViewModel> attachments = tram.DocumentsAdjunts?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(attachments ?? new List<AttachmentViewModel>());

            // Documents added by the approver follow the same null-to-empty rule.
            IEnumerable<AttachmentViewModel> attachmentsAprovador = tram.DocumentsAdjuntsAprovador?.Select((TramitEntryDocument adjunt) => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(attachmentsAprovador ?? new List<AttachmentViewModel>());
        }
    }
}
