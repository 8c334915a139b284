/*
 * Loads one request of this kind by id through TramitsManager and exposes it as change-notifying
 * properties for a detail page. LoadTramit fills the fields and formats the dates. It maps the
 * numeric status to a colour and an icon, and builds attachment collections that are never null.
 * It finds the group and subtype descriptions in a cached subtype list and turns each validation
 * into a display entry. It then calls MostrarTramit, which sets the field-visibility flags from
 * the matched subtype. Order matters: MostrarTramit reads TramitDescripcio, SubTramitDescripcio
 * and AttachmentsMedic_, so those must be set first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Constant.App;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Adds dates, distribution, subtype and per-validation data to the common request detail, plus
    /// one visibility flag per optional field that the page can show.
    /// </summary>
    public class TramitConciliacioDetailViewModel : BaseTramitDetailViewModel
    {
        #region Propietats específiques de la pàgina

        private string EstatColor_ { get; set; }

        /// <summary>
        /// Every setter in this class follows the same pattern: it raises NotifyPropertyChanged
        /// only when the new value differs, so assigning an equal string leaves bound views
        /// untouched.
        /// </summary>
        public string EstatColor
        {
            get { return EstatColor_; }
            set
            {
                if (EstatColor_ != value)
                {
                    EstatColor_ = value;
                    NotifyPropertyChanged("EstatColor");
                }
            }
        }

        private string EstatIcon_ { get; set; }

        public string EstatIcon
        {
            get { return EstatIcon_; }
            set
            {
                if (EstatIcon_ != value)
                {
                    EstatIcon_ = value;
                    NotifyPropertyChanged("EstatIcon");
                }
            }
        }

        private string DataFi_ { get; set; }

        public string DataFi
        {
            get { return DataFi_; }
            set
            {
                if (DataFi_ != value)
                {
                    DataFi_ = value;
                    NotifyPropertyChanged("DataFi");
                }
            }
        }

        private string DataNaixement_ { get; set; }

        public string DataNaixement
        {
            get { return DataNaixement_; }
            set
            {
                if (DataNaixement_ != value)
                {
                    DataNaixement_ = value;
                    NotifyPropertyChanged("DataNaixement");
                }
            }
        }

        private string DataInici_ { get; set; }

        public string DataInici
        {
            get { return DataInici_; }
            set
            {
                if (DataInici_ != value)
                {
                    DataInici_ = value;
                    NotifyPropertyChanged("DataInici");
                }
            }
        }

        private bool HasSubTramit_ { get; set; }

        public bool HasSubTramit
        {
            get { return HasSubTramit_; }
            set
            {
                if (HasSubTramit_ != value)
                {
                    HasSubTramit_ = value;
                    NotifyPropertyChanged("HasSubTramit");
                }
            }
        }

        private string TramitDescripcio_ { get; set; }

        public string TramitDescripcio
        {
            get { return TramitDescripcio_; }
            set
            {
                if (TramitDescripcio_ != value)
                {
                    TramitDescripcio_ = value;
                    NotifyPropertyChanged("TramitDescripcio");
                }
            }
        }

        private string SubTramitDescripcio_ { get; set; }

        public string SubTramitDescripcio
        {
            get { return SubTramitDescripcio_; }
            set
            {
                if (SubTramitDescripcio_ != value)
                {
                    SubTramitDescripcio_ = value;
                    NotifyPropertyChanged("SubTramitDescripcio");
                }
            }
        }

        private bool HasActiuMedic_ { get; set; }

        public bool HasActiuMedic
        {
            get { return HasActiuMedic_; }
            set
            {
                if (HasActiuMedic_ != value)
                {
                    HasActiuMedic_ = value;
                    NotifyPropertyChanged("HasActiuMedic");
                }
            }
        }

        private List<SubtramitEntry> llistatSubtramits_ {get;set;}

        /// <summary>
        /// The getter creates an empty list on first read, so reading never yields null, even after
        /// null is assigned. Setting it raises no change notification, unlike the other properties.
        /// </summary>
        public List<SubtramitEntry> llistatSubtramits
        {
            get
            {
                if (llistatSubtramits_ == null)
                    llistatSubtramits_ = new List<SubtramitEntry>();
                return llistatSubtramits_;
            }
            set
            {
                llistatSubtramits_ = value;
            }
        }

        private bool ReduccioUniforme_ { get; set; }

        public bool ReduccioUniforme
        {
            get { return ReduccioUniforme_; }
            set
            {
                if (ReduccioUniforme_ != value)
                {
                    ReduccioUniforme_ = value;
                    NotifyPropertyChanged("ReduccioUniforme");
                }
            }
        }

        private string Distribucio_ { get; set; }

        public string Distribucio
        {
            get { return Distribucio_; }
            set
            {
                if (Distribucio_ != value)
                {
                    Distribucio_ = value;
                    NotifyPropertyChanged("Distribucio");
                }
            }
        }

        private TramitValidacioEntry[] Validacions_ { get; set; }

        /// <summary>
        /// Arrays are compared by reference, so assigning a newly built array always notifies, even
        /// when its contents match.
        /// </summary>
        public TramitValidacioEntry[] Validacions
        {
            get { return Validacions_; }
            set
            {
                if (Validacions_ != value)
                {
                    Validacions_ = value;
                    NotifyPropertyChanged("Validacions");
                }
            }
        }

        #region Visibilitat Actius Sub Tràmit

        /// <summary>
        /// MostrarTramit sets these flags, and only when a matching subtype is found; otherwise
        /// they keep their last values, false on a new instance.
        /// </summary>
        private bool HasActiuConciliacioDataInici_ { get; set; }
        public bool HasActiuConciliacioDataInici
        {
            get { return HasActiuConciliacioDataInici_; }
            set
            {
                if (HasActiuConciliacioDataInici_ != value)
                {
                    HasActiuConciliacioDataInici_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioDataInici");
                }
            }
        }

        private bool HasActiuConciliacioDataNaixament_ { get; set; }
        public bool HasActiuConciliacioDataNaixament
        {
            get { return HasActiuConciliacioDataNaixament_; }
            set
            {
                if (HasActiuConciliacioDataNaixament_ != value)
                {
                    HasActiuConciliacioDataNaixament_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioDataNaixament");
                }
            }
        }

        private bool HasActiuConciliacioDistribucio_ {get;set;}
        public bool HasActiuConciliacioDistribucio
        {
            get { return HasActiuConciliacioDistribucio_; }
            set
            {
                if (HasActiuConciliacioDistribucio_ != value)
                {
                    HasActiuConciliacioDistribucio_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioDistribucio");
                }
            }
        }

        private bool HasActiuConciliacioMEDIC_ { get; set; }

        public bool HasActiuConciliacioMEDIC
        {
            get { return HasActiuConciliacioMEDIC_; }
            set
            {
                if (HasActiuConciliacioMEDIC_ != value)
                {
                    HasActiuConciliacioMEDIC_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioMEDIC");
                }
            }
        }

        private bool HasActiuConciliacioReduccioUniforme_ { get; set; }

        public bool HasActiuConciliacioReduccioUniforme
        {
            get { return HasActiuConciliacioReduccioUniforme_; }
            set
            {
                if (HasActiuConciliacioReduccioUniforme_ != value)
                {
                    HasActiuConciliacioReduccioUniforme_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioReduccioUniforme");
                }
            }
        }

        private bool HasActiuConciliacioDataFinal_ { get; set; }
        public bool HasActiuConciliacioDataFinal
        {
            get { return HasActiuConciliacioDataFinal_; }
            set
            {
                if (HasActiuConciliacioDataFinal_ != value)
                {
                    HasActiuConciliacioDataFinal_ = value;
                    NotifyPropertyChanged("HasActiuConciliacioDataFinal");
                }
            }
        }

        #endregion

        #endregion

        #region Constructors
        public TramitConciliacioDetailViewModel(Guid id, string fromPage) : base(id, fromPage)
        {
        }

        #endregion

        #region Mètodes propis

        /// <summary>
        /// Maps a status code to a hex colour: 3, 1, 2 and 4 each get their own colour. Null and
        /// any other code fall back to the same colour as 1. For example, 4 gives "#f05c63" and 7
        /// gives "#f4ba41". LoadTramit also uses it for each validation's status.
        /// </summary>
        internal static string GetEstatColor(int? estat)
        {
            if (estat == null)
                return "#f4ba41";

            switch (estat)
            {
                case 3:
                    {
                        return "#a0ce68";
                    }
                case 1:
                    {
                        return "#f4ba41";
                    }
                case 2:
                    {
                        return "#b7bfc8";
                    }
                case 4:
                    {
                        return "#f05c63";
                    }
                default:
                    {
                        return "#f4ba41";
                    }
            }
        }

        /// <summary>
        /// Uses the same codes as GetEstatColor but maps them to image file names. Here null and
        /// unknown codes give "ic_tramit.png", which differs from the code-1 icon, while in the
        /// colour mapping they share code 1's colour.
        /// </summary>
        internal static string GetEstatIcon(int? estat)
        {
            if (estat == null)
                return "ic_tramit.png";

            switch (estat)
            {
                case 3:
                    {
                        return "ic_estat_aprobat.png";
                    }
                case 1:
                    {
                        return "ic_estat_edicio.png";
                    }
                case 2:
                    {
                        return "ic_estat_pendent.png";
                    }
                case 4:
                    {
                        return "ic_estat_rebutjat.png";
                    }
                default:
                    {
                        return "ic_tramit.png";
                    }
            }
        }

        #endregion

        #region Mètodes sobrecarregats

        /// <summary>
        /// Records a page view under TramitDetall each time the page appears.
        /// </summary>
        protected override void OnAppearing(object obj)
        {
            TrackPage(Page.TramitDetall);
        }

        protected override void OnDisappearing(object obj)
        {
            
        }

        protected override void OnDeviceRotated(object obj)
        {
            
        }

        /// <summary>
        /// Awaits the request before touching any property; if the call throws, no property of this
        /// load is set. Null-checked fields keep their previous values instead of being cleared.
        /// </summary>
        protected override async Task LoadTramit(Guid id)
        {
            TramitEntryConciliacio tramit = await TramitsManager.GetTramitConciliacio(id);

            // The user name comes from local storage, not from the loaded request.
            Usuari = ServiceFactory.InternalStorageService.Name;

            TipusTramit = tramit.TipusTramit;
            EstatTramit = tramit.EstatTramit;
            HasEstatTramit = true;
            // A reason made only of whitespace counts as absent, so its section stays hidden.
            HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramit.MotiuSolicitud;
            // The nullable flag becomes a plain bool, with null read as false.
            ReduccioUniforme = tramit.ReduccioUniforme == true;

            // Only a non-null distribution overwrites the property; otherwise the previous text
            // stays.
            if (tramit.DistribucioSetmanesPaternitatMaternitat != null)
            {
                Distribucio = tramit.DistribucioSetmanesPaternitatMaternitat;
            }

            EstatIcon = GetEstatIcon(tramit.EstatTramitId);
            EstatColor = GetEstatColor(tramit.EstatTramitId);

            if (tramit.DataIniciConciliacio != null)
            {
                // A fixed pattern with invariant culture gives the same text on any device: day 5
                // of month 3 becomes "05/03/" followed by the four-digit year.
                DataInici = tramit.DataIniciConciliacio.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            if (tramit.DataFinalConciliacio != null)
            {
                DataFi = tramit.DataFinalConciliacio.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            if (tramit.DataNaixementMenors != null)
            {
                DataNaixement = tramit.DataNaixementMenors.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            var arxius = tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            // A missing attachment list yields an empty collection, so bindings never see null.
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(arxius ?? new List<AttachmentViewModel>());

            var arxiusMedic = tramit.DocumentsAdjuntsMedic?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument));
            // AttachmentsMedic is filled here so that MostrarTramit can later derive the show and
            // hide flags from its count.
            AttachmentsMedic = new RangeEnabledObservableCollection<AttachmentViewModel>(arxiusMedic ?? new List<AttachmentViewModel>());

            if (llistatSubtramits != null)
            {
                if (tramit.Subtramit_ConfiguracioCas != null)
                {
                    // The subtype list is fetched from the manager only while the cached list is
                    // empty, so later loads on the same instance reuse it.
                    if (llistatSubtramits.Count() == 0)
                    {
                        llistatSubtramits = await TramitsManager.GetListSubtramits();
                    }
                    foreach (var tram in llistatSubtramits)
                    {
                        // The request's subtype value is compared as text with each subtype Id, so
                        // its ToString form must match the Id exactly. The loop stops at the first
                        // group that holds it. If none does, both descriptions keep their previous
                        // values, null on a first load.
                        var subtram = tram.Subtipus.Where(o => o.Id == tramit.Subtramit_ConfiguracioCas.ToString()).FirstOrDefault();
                        if (subtram != null)
                        {
                            TramitDescripcio = tram.Descripcio;
                            SubTramitDescripcio = subtram.Descripcio;
                            break;
                        }
                    }
                }
            }

            List<TramitValidacioEntry> llistatValidacions = new List<TramitValidacioEntry>();

            // LlistatValidacions must not be null, since foreach over null throws and leaves
            // Validacions and the visibility flags unset.
            foreach (TramitEntryConciliacioValidacio validacio in tramit.LlistatValidacions)
            {
                var val = new TramitValidacioEntry();
                val.AreaName = validacio.AreaName;
                val.EstatTramit = validacio.EstatName;
                val.MotiuValidacio = validacio.ComentarisAprovador;
                // Unlike the request reason above, this uses IsNullOrEmpty, so a whitespace-only
                // comment is still shown.
                val.ShowMotiuValidacio = (!string.IsNullOrEmpty(val.MotiuValidacio));

                // Each approver attachment also carries the validation's Id as a third argument,
                // tying it to that validation.
                var adjuntsValidacio = validacio.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument, validacio.Id.ToString()));
                val.AttachmentsValidacions = adjuntsValidacio?.ToList() ?? new List<AttachmentViewModel>();
                // The documents section is shown for every validation state except 2.
                val.ShowDocumentsValidacio = (validacio.Estat != 2);
                // ShowAttachmentsValidacions and HideAttachmentsValidacions are always opposites,
                // so exactly one of the two views is visible.
                val.ShowAttachmentsValidacions = val.AttachmentsValidacions.Count() > 0;
                val.HideAttachmentsValidacions = val.AttachmentsValidacions.Count() == 0;
                // Validation states use the same colour palette as the request status.
                val.EstatColorValidacio = GetEstatColor(validacio.Estat);
                llistatValidacions.Add(val);
            }

            // A new array is assigned on each load, so the list view is always notified.
            Validacions = llistatValidacions.ToArray();

            // Must run last, because it reads the descriptions and the medical attachments set
            // above.
            MostrarTramit();
        }

        /// <summary>
        /// The group is found by description, not by id, so two groups with the same description
        /// resolve to the first one that holds the subtype. If no group matches, every visibility
        /// flag keeps its previous value.
        /// </summary>
        private void MostrarTramit()
        {
            var subtramit = llistatSubtramits.Where(o => o.Descripcio == TramitDescripcio && o.Subtipus.Any(s => s.Descripcio == SubTramitDescripcio)).FirstOrDefault();

            if (subtramit != null)
            {
                // Cannot be null here: the Any condition above guarantees the group holds a
                // subtype with this description.
                var actius = subtramit.Subtipus.Where(o => o.Descripcio == SubTramitDescripcio).FirstOrDefault();

                // Once a subtype matches, the start date is always shown. The other flags read
                // nullable settings with null taken as false, except the end date, which is
                // assigned directly.
                HasActiuConciliacioDataInici = true;
                HasActiuConciliacioDataFinal = actius.InformacioDataFinal;
                HasActiuConciliacioDataNaixament = actius.InformacioDataNaixement == true;
                HasActiuConciliacioDistribucio = actius.InformacioDistribucio == true;
                HasActiuConciliacioMEDIC = actius.DocumentacioInformeMedic == true;
                HasActiuConciliacioReduccioUniforme = actius.ReduccioUniforme == true;

                HasActiuMedic = actius.DocumentacioInformeMedic == true;
                // Reads the backing field AttachmentsMedic_ rather than the property. Show is true
                // only for a non-empty collection, and Hide is true for null or empty, so exactly
                // one is true.
                ShowAttachmentsMedic = (AttachmentsMedic_?.Count > 0) ? true : false;
                HideAttachmentsMedic = AttachmentsMedic_ == null || AttachmentsMedic_.Count == 0 ? true : false;

                // When the subtype has the same description as its group, the subtype line is
                // hidden; for example, group "A" with subtype "A" gives false.
                HasSubTramit = SubTramitDescripcio != TramitDescripcio;

            }
        }

        #endregion
    }
}
