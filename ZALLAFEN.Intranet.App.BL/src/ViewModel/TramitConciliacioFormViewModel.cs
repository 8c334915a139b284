/*
 * Drives the form for a conciliation request, both new and stored. The catalogue of types, each
 * holding its subtypes (cases), comes from TramitsManager into llistatSubtramits. LoadTipusSubCas
 * reacts to a type choice by filling SubTipus. It then either auto-selects a lone subtype through
 * MostrarNewTramit or leaves the subtype picker for the user. MostrarNewTramit copies the chosen
 * case's settings into the Has* visibility flags and day/month values, and ResetDates turns those
 * values into default dates. For editing, LoadTramit copies a stored request into the same
 * properties and finds its type and subtype by scanning the catalogue for the stored case id.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Threading.Tasks;using ZALLAFEN.Intranet.App.BL;using ZALLAFEN.Intranet.App.BL.Constant;using ZALLAFEN.Intranet.App.BL.ViewModel;using ZALLAFEN.Intranet.App.Models;using ZALLAFEN.Intranet.App.Models.Tramits;using ZALLAFEN.Intranet.App.Utils;using GalaSoft.MvvmLight.Command;using Plugin.Permissions.Abstractions;

namespace ZALLAFEN.Intranet.App.BL.ViewModel{
    public class TramitConciliacioFormViewModel : Tramits.TramitsBaseFormViewModel
    {
        /// <summary>
        /// Case Id as a string. It is set by the constructor or by MostrarNewTramit and cleared at
        /// the start of MostrarNewTramit and LoadTipusSubCas; OnDisplayInfo chooses its navigation
        /// payload on whether this is non-empty.
        /// </summary>
        public string idSelectedSubtramit { get; set; }
        /// <summary>
        /// Set only by the edit constructor; it stays null for new requests and is forwarded to the
        /// info page together with the case id.
        /// </summary>
        public Guid? idTramit { get; set; }
        #region "Propietats"

        /// <summary>
        /// Each public property below wraps a private backing property, and most setters raise
        /// NotifyPropertyChanged only when the value really changes, so repeated equal assignments
        /// do not refresh bindings.
        /// </summary>
        private string Distribucio_ { get; set; }
        public string Distribucio
        {
            get { return this.Distribucio_; }
            set
            {
                if (this.Distribucio_ != value)
                {
                    this.Distribucio_ = value;
                    NotifyPropertyChanged(nameof(this.Distribucio));
                }
            }
        }

        private bool ReduccioUniforme_ { get; set; }
        /// <summary>
        /// Unlike the other setters, this one notifies on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool ReduccioUniforme
        {
            get { return this.ReduccioUniforme_; }
            set
            {
                this.ReduccioUniforme_ = value;
                NotifyPropertyChanged(nameof(this.ReduccioUniforme));
            }
        }

        private int MinimAbansTramitacioDies_ { get; set; }
        public int MinimAbansTramitacioDies
        {
            get { return this.MinimAbansTramitacioDies_; }
            set
            {
                if (this.MinimAbansTramitacioDies_ != value)
                {
                    this.MinimAbansTramitacioDies_ = value;
                    NotifyPropertyChanged(nameof(this.MinimAbansTramitacioDies));
                }
            }
        }

        private int MesosFiPerDefecte_ { get; set; }
        public int MesosFiPerDefecte
        {
            get { return this.MesosFiPerDefecte_; }
            set
            {
                if (this.MesosFiPerDefecte_ != value)
                {
                    this.MesosFiPerDefecte_ = value;
                    NotifyPropertyChanged(nameof(this.MesosFiPerDefecte));
                }
            }
        }

        /// <summary>
        /// Nullable: ResetDates sets it only when the final-date flag is on, and LoadTramit copies
        /// it from the stored request.
        /// </summary>
        private DateTime? DataFi_ { get; set; }
        public DateTime? DataFi
        {
            get { return this.DataFi_; }
            set
            {
                if (this.DataFi_ != value)
                {
                    this.DataFi_ = value;
                    NotifyPropertyChanged(nameof(this.DataFi));
                }
            }
        }

        private DateTime? DataNaixement_ { get; set; }
        public DateTime? DataNaixement
        {
            get { return this.DataNaixement_; }
            set
            {
                if (this.DataNaixement_ != value)
                {
                    this.DataNaixement_ = value;
                    NotifyPropertyChanged(nameof(this.DataNaixement));
                }
            }
        }

        private DateTime DataInici_ { get; set; }
        /// <summary>
        /// Not nullable, so LoadTramit reads the stored start date with .Value, which throws
        /// InvalidOperationException if the stored request has none.
        /// </summary>
        public DateTime DataInici
        {
            get { return this.DataInici_; }
            set
            {
                if (this.DataInici_ != value)
                {
                    this.DataInici_ = value;
                    NotifyPropertyChanged(nameof(this.DataInici));
                }
            }
        }

        private bool HasActiuConciliacioDataFinal_ { get; set; }
        /// <summary>
        /// The Has* flags below are derived from the selected case by MostrarNewTramit and switched
        /// off together by HiddenNewTramit.
        /// </summary>
        public bool HasActiuConciliacioDataFinal
        {
            get { return this.HasActiuConciliacioDataFinal_; }
            set
            {
                if (this.HasActiuConciliacioDataFinal_ != value)
                {
                    this.HasActiuConciliacioDataFinal_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioDataFinal));
                }
            }
        }

        private bool HasActiuConciliacioDataInici_ { get; set; }
        public bool HasActiuConciliacioDataInici
        {
            get { return this.HasActiuConciliacioDataInici_; }
            set
            {
                if (this.HasActiuConciliacioDataInici_ != value)
                {
                    this.HasActiuConciliacioDataInici_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioDataInici));
                }
            }
        }

        private bool HasActiuConciliacioDataNaixament_ { get; set; }
        public bool HasActiuConciliacioDataNaixament
        {
            get { return this.HasActiuConciliacioDataNaixament_; }
            set
            {
                if (this.HasActiuConciliacioDataNaixament_ != value)
                {
                    this.HasActiuConciliacioDataNaixament_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioDataNaixament));
                }
            }
        }

        private bool HasActiuConciliacioDistribucio_ { get; set; }
        public bool HasActiuConciliacioDistribucio
        {
            get { return this.HasActiuConciliacioDistribucio_; }
            set
            {
                if (this.HasActiuConciliacioDistribucio_ != value)
                {
                    this.HasActiuConciliacioDistribucio_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioDistribucio));
                }
            }
        }

        private bool HasActiuConciliacioMEDIC_ { get; set; }
        public bool HasActiuConciliacioMEDIC
        {
            get { return this.HasActiuConciliacioMEDIC_; }
            set
            {
                if (this.HasActiuConciliacioMEDIC_ != value)
                {
                    this.HasActiuConciliacioMEDIC_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioMEDIC));
                }
            }
        }

        private bool HasActiuConciliacioReduccioUniforme_ { get; set; }
        public bool HasActiuConciliacioReduccioUniforme
        {
            get { return this.HasActiuConciliacioReduccioUniforme_; }
            set
            {
                if (this.HasActiuConciliacioReduccioUniforme_ != value)
                {
                    this.HasActiuConciliacioReduccioUniforme_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuConciliacioReduccioUniforme));
                }
            }
        }

        private bool HasTipusConciliacio_ { get; set; }
        /// <summary>
        /// The only flag that HiddenNewTramit turns on, so the type picker stays visible whenever
        /// the other fields are hidden.
        /// </summary>
        public bool HasTipusConciliacio
        {
            get { return this.HasTipusConciliacio_; }
            set
            {
                if (this.HasTipusConciliacio_ != value)
                {
                    this.HasTipusConciliacio_ = value;
                    NotifyPropertyChanged(nameof(this.HasTipusConciliacio));
                }
            }
        }

        private bool HasSubTipusConciliacio_ { get; set; }
        public bool HasSubTipusConciliacio
        {
            get { return this.HasSubTipusConciliacio_; }
            set
            {
                if (this.HasSubTipusConciliacio_ != value)
                {
                    this.HasSubTipusConciliacio_ = value;
                    NotifyPropertyChanged(nameof(this.HasSubTipusConciliacio));
                }
            }
        }

        private bool HasActiuMedic_ { get; set; }
        public bool HasActiuMedic
        {
            get { return this.HasActiuMedic_; }
            set
            {
                if (this.HasActiuMedic_ != value)
                {
                    this.HasActiuMedic_ = value;
                    NotifyPropertyChanged(nameof(this.HasActiuMedic));
                }
            }
        }

        private Dictionary<string, string> Tipus_ { get; set; }
        /// <summary>
        /// Built from llistatSubtramits, keyed by description, on the first read and then cached.
        /// Later catalogue loads do not rebuild it, so the catalogue must be loaded before the
        /// first read. Two types with the same description make ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public Dictionary<string, string> Tipus
        {
            get 
            {
                if (this.Tipus_ == null)
                {
                    this.Tipus_ = llistatSubtramits.ToDictionary(x => x.Descripcio, y => y.Id);
                }
                return this.Tipus_;
            }
        }

        private Dictionary<string, string> SubTipus_ { get; set; }
        /// <summary>
        /// Subtypes of the current type, description to Id. The setter raises no change
        /// notification.
        /// </summary>
        public Dictionary<string, string> SubTipus
        {
            get { return this.SubTipus_; }
            set
            {
                this.SubTipus_ = value;
            }
        }

        private List<SubtramitEntry> llistatSubtramits_ { get; set; }
        /// <summary>
        /// The getter swaps a null list for an empty one, so callers always receive a list.
        /// </summary>
        public List<SubtramitEntry> llistatSubtramits
        {
            get 
            {
                if (this.llistatSubtramits_ == null)
                {
                    this.llistatSubtramits_ = new List<SubtramitEntry>();
                }
                return this.llistatSubtramits_; 
            }
            set
            {
                this.llistatSubtramits_ = value;
            }
        }

        private string TipusTamit_ { get; set; }
        public string TipusTamit
        {
            get { return this.TipusTamit_; }
            set
            {
                if (this.TipusTamit_ != value)
                {
                    this.TipusTamit_ = value;
                    NotifyPropertyChanged(nameof(this.TipusTamit));
                }
            }
        }

        private string TipusSubTamit_ { get; set; }
        public string TipusSubTamit
        {
            get { return this.TipusSubTamit_; }
            set
            {
                if (this.TipusSubTamit_ != value)
                {
                    this.TipusSubTamit_ = value;
                    NotifyPropertyChanged(nameof(this.TipusSubTamit));
                }
            }
        }
        #endregion

        #region "Per Edicio"

        /// <summary>
        /// Holds the stored request loaded by LoadTramit. While it is non-null, MostrarNewTramit
        /// skips ResetDates, so the loaded dates are not overwritten.
        /// </summary>
        private TramitEntryConciliacio TramitEdit { get; set; }

        /// <summary>
        /// Fetches the stored request, copies its fields and attachments into the form, then
        /// resolves its type and subtype descriptions from the catalogue.
        /// </summary>
        protected override async Task LoadTramit(Guid id)
        {
            TramitEntryConciliacio tramit = null;

            tramit = await TramitsManager.GetTramitConciliacio(id);
            this.TramitEdit = tramit;

            // The user name comes from local storage, not from the stored request.
            this.Usuari = ServiceFactory.InternalStorageService.Name;
            this.TipusTramit = tramit.TipusTramit;
            this.EstatTramit = tramit.EstatTramit;
            this.HasEstatTramit = true;
            // The approval or denial reason is shown only when it contains non-whitespace text.
            this.HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
            this.MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            this.MotiuSolicitud = tramit.MotiuSolicitud;
            // A null stored flag counts as false.
            this.ReduccioUniforme = tramit.ReduccioUniforme == true;
            // A null stored distribution leaves the current Distribucio value as it is.
            if (tramit.DistribucioSetmanesPaternitatMaternitat != null)
            {
                this.Distribucio = tramit.DistribucioSetmanesPaternitatMaternitat;
            }
            this.DataInici = tramit.DataIniciConciliacio.Value;
            this.DataNaixement = tramit.DataNaixementMenors;
            this.DataFi = tramit.DataFinalConciliacio;

            // A null document list yields an empty collection rather than null.
            this.Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(
                tramit.DocumentsAdjunts?.Select(
                    adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument)) ?? new List<AttachmentViewModel>());

            this.AttachmentsMedic = new RangeEnabledObservableCollection<AttachmentViewModel>(
                tramit.DocumentsAdjuntsMedic?.Select(
                    adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument)) ?? new List<AttachmentViewModel>());

            if (this.llistatSubtramits != null)
            {
                if (tramit.Subtramit_ConfiguracioCas != null)
                {
                    // The catalogue is fetched only when it is still empty, which lets an already
                    // loaded list be reused.
                    if (this.llistatSubtramits.Count() == 0)
                    {
                        this.llistatSubtramits = await TramitsManager.GetListSubtramits();
                    }
                    foreach (SubtramitEntry tipus in this.llistatSubtramits)
                    {
                        // The stored case id is compared through ToString against the string Ids.
                        // The first type holding a matching case wins and the loop stops; if
                        // nothing matches, the type and subtype descriptions keep their previous
                        // values.
                        Subtramit_ConfiguracioCasEntry subtramit = tipus.Subtipus.Where(o => o.Id == tramit.Subtramit_ConfiguracioCas.ToString()).FirstOrDefault();
                        if (subtramit != null)
                        {
                            this.SubTipus = tipus.Subtipus.ToDictionary(x => x.Descripcio, y => y.Id);
                            this.TipusTamit = tipus.Descripcio;
                            this.TipusSubTamit = subtramit.Descripcio;
                            break;
                        }
                    }
                }
            }
        }
        #endregion
        #region "Constructor"

        /// <summary>
        /// Edit mode: it passes the request id to the base class and keeps it in idTramit for the
        /// info page.
        /// </summary>
        public TramitConciliacioFormViewModel(Guid id, string fromPage)
            : base(id, fromPage, "Sol·licitud de tràmit de conciliació", Models.Tramits.TipusTramit.Conciliacio)
        {
            this.idTramit = id;
        }

        /// <summary>
        /// New-request mode, with no id and no preselected case.
        /// </summary>
        public TramitConciliacioFormViewModel(string fromPage)
            : base(fromPage, "Sol·licitud de tràmit de conciliació", Models.Tramits.TipusTramit.Conciliacio)
        {
        }
        /// <summary>
        /// New request with a case already chosen; the id is kept so that OnDisplayInfo and
        /// GetListSubtramitsAndAssignarTipusDesDeInfoBack can use it.
        /// </summary>
        public TramitConciliacioFormViewModel(string idSubtramit, string fromPage)
            : this(fromPage)
        {
            this.idSelectedSubtramit = idSubtramit;
        }

        #endregion
        #region "Funcions Base"
        protected override void OnAppearing(object obj)
        {
            // The page is tracked under the TramitNou constant in both new and edit modes.
            this.TrackPage(Constant.App.Page.TramitNou);
        }

        protected override void OnDisappearing(object obj) { }

        protected override void OnDeviceRotated(object obj) { }

        /// <summary>
        /// Being async void, any exception here cannot reach a caller, so it is caught and shown as
        /// an alert. The richer payload, carrying the case id and idTramit, is sent only when a
        /// case id is set; null or "" sends the short form.
        /// </summary>
        protected override async void OnDisplayInfo(object obj)
        {
            try
            {
                if (idSelectedSubtramit != null && idSelectedSubtramit != "")
                {
                    this.ServiceFactory.NavigationService.NavigateToPage("Informació sobre el tràmit", this.GetNamePage(), new TipusTramitWithDescription(Models.Tramits.TipusTramit.Conciliacio, this.TipusTramit, this.idSelectedSubtramit,this.idTramit), null);

                }
                else
                {
                    this.ServiceFactory.NavigationService.NavigateToPage("Informació sobre el tràmit", this.GetNamePage(), new TipusTramitWithDescription(Models.Tramits.TipusTramit.Conciliacio, this.TipusTramit), null);
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in navigation or in building the payload, ends in this one
                // generic message.
                await this.ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
            }
        }

        #endregion

        /// <summary>
        /// Hides every case-dependent field and leaves only the type picker. Callers that need the
        /// subtype picker set HasSubTipusConciliacio to true afterwards.
        /// </summary>
        public void HiddenNewTramit() {
            this.HasSubTipusConciliacio = false;
            this.HasActiuConciliacioDataInici = false;
            this.HasActiuConciliacioDataFinal = false;
            this.HasActiuConciliacioDataNaixament = false;
            this.HasActiuConciliacioDistribucio = false;
            this.HasActiuConciliacioMEDIC = false;
            this.HasActiuConciliacioReduccioUniforme = false;
            this.HasTipusConciliacio = true;
            this.HasActiuMedic = false;
        }

        /// <summary>
        /// Applies the selected type and subtype, both given by description. A non-empty
        /// description must match an entry in llistatSubtramits, because the lookup result is used
        /// directly. An empty subtype shows the subtype picker, and an empty type hides everything
        /// but the type picker.
        /// </summary>
        public void MostrarNewTramit(string tipus, string subtipus)
        {
            // Cleared first, so when no subtype is chosen no earlier case id survives.
            this.idSelectedSubtramit = null;

            if (tipus != null && tipus != "")
            {
                SubtramitEntry subtramit = this.llistatSubtramits.Where(o => o.Descripcio == tipus).FirstOrDefault();
                if (subtipus != null && subtipus != "")
                {
                    Subtramit_ConfiguracioCasEntry subtramitCas = subtramit.Subtipus.Where(o => o.Descripcio == subtipus).FirstOrDefault();
                    //Guardem la id
                    this.idSelectedSubtramit = subtramitCas.Id.ToString();
                    //activem que el titol de data d'inici del tramit es requerit
                    this.HasActiuConciliacioDataInici = true;
                    //verifiquem si en quest subtipus hem de fer activar la data final de la sol·licitud
                    this.HasActiuConciliacioDataFinal = subtramitCas.InformacioDataFinal;
                    //verifiquem si en quest subtipus hem de fer activar la data de naixament de la sol·licitud
                    this.HasActiuConciliacioDataNaixament = subtramitCas.InformacioDataNaixement.GetValueOrDefault() == true;
                    //verifiquem si en quest subtipus hem de fer activar la distribució
                    this.HasActiuConciliacioDistribucio = subtramitCas.InformacioDistribucio.GetValueOrDefault() == true;
                    // The medical-report setting feeds both HasActiuConciliacioMEDIC and
                    // HasActiuMedic with the same value.
                    this.HasActiuConciliacioMEDIC = subtramitCas.DocumentacioInformeMedic.GetValueOrDefault() == true;
                    this.HasActiuConciliacioReduccioUniforme = subtramitCas.ReduccioUniforme.GetValueOrDefault() == true;
                    // A case without a default month count gives 0, so ResetDates then sets DataFi
                    // equal to its base date.
                    this.MesosFiPerDefecte = subtramitCas.MesosFiPerDefecte.HasValue ? subtramitCas.MesosFiPerDefecte.Value : 0;
                    this.MinimAbansTramitacioDies = subtramitCas.MinimAbansTramitacioDies;
                    this.HasActiuMedic = subtramitCas.DocumentacioInformeMedic.GetValueOrDefault() == true;

                    // Comprovem quin tipus de adjunt ha de desbloquejar
                    CheckAttachmentsMedic();

                    // The flags and the day and month values above must be set before this call,
                    // because ResetDates reads them.
                    if (this.TramitEdit == null)
                    {
                        this.ResetDates();
                    }
                    
                }
                else
                {
                    // A type without a subtype leaves all fields hidden and shows the subtype
                    // picker.
                    this.HiddenNewTramit();
                    this.HasSubTipusConciliacio = true;

                }
            }
            else
            {
                this.HiddenNewTramit();
            }
            
        }

        /// <summary>
        /// Replaces the catalogue; an already cached Tipus dictionary is not rebuilt.
        /// </summary>
        public async Task GetListSubtramits()
        {
            this.llistatSubtramits = await TramitsManager.GetListSubtramits();
        }

        /// <summary>
        /// Reloads the catalogue, then restores the type and subtype descriptions and SubTipus for
        /// the preselected case id. It uses the same first-match scan as LoadTramit, but on the
        /// string id directly. If there is no preselected id, only the catalogue is refreshed.
        /// </summary>
        public async Task GetListSubtramitsAndAssignarTipusDesDeInfoBack()
        {
            this.llistatSubtramits = await TramitsManager.GetListSubtramits();
            if (!string.IsNullOrEmpty(this.idSelectedSubtramit))
            {
                foreach (SubtramitEntry tipus in this.llistatSubtramits)
                {
                    Subtramit_ConfiguracioCasEntry subtramit = tipus.Subtipus.Where(o => o.Id == this.idSelectedSubtramit).FirstOrDefault();
                    if (subtramit != null)
                    {
                        this.SubTipus = tipus.Subtipus.ToDictionary(x => x.Descripcio, y => y.Id);
                        this.TipusTamit = tipus.Descripcio;
                        this.TipusSubTamit = subtramit.Descripcio;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Forzar la carrega de dates
        /// </summary>
        public void ResetDates()
        {
            // DateTime.Now keeps the time of day. For example, with MinimAbansTramitacioDies 15
            // and MesosFiPerDefecte 4 and only the final-date flag on, DataInici becomes now + 15
            // days and DataFi becomes now + 15 days + 4 months. Dates whose flag is off keep their
            // previous values.
            this.DataInici = DateTime.Now;

            //Fixem la data sumant el minim de anterioritat del CAS

            this.DataInici = this.DataInici.AddDays(MinimAbansTramitacioDies);

            //si la sol·licitud ha d'informar de la data de Naixement
            if (this.HasActiuConciliacioDataNaixament)
            {
                // When a birth date is requested it defaults to now, and the final date is counted
                // from it instead of from DataInici.
                this.DataNaixement = DateTime.Now;

                //comprobar si li has de sumar la data final
                if (this.HasActiuConciliacioDataFinal)
                {
                    // With the birth-date flag on and MesosFiPerDefecte 4, DataFi is now + 4
                    // months, ignoring the minimum-notice days.
                    this.DataFi = this.DataNaixement.Value.AddMonths(MesosFiPerDefecte);
                }
            }
            else if (this.HasActiuConciliacioDataFinal)
            {
                //Li sumem en el IniciConciliacio ja que la data de naixament no la demanem, comprovem si va amb data final
                this.DataFi = this.DataInici.AddMonths(MesosFiPerDefecte);
            }
        }

        /// <summary>
        /// Funcio per carregar spinner depenent de la selecció del usuari
        /// </summary>
        public bool LoadTipusSubCas(string tipus)
        {
            // Returns true only when the user still has to pick a subtype. It returns false when a
            // single subtype was auto-selected or the type was cleared. The type description must
            // exist in the catalogue, because the lookup result is used directly.
            this.idSelectedSubtramit = null;

            if (tipus != null && tipus != "")
            {
                SubtramitEntry subtramit =  llistatSubtramits.Where(o => o.Descripcio == tipus).FirstOrDefault();
                // Si només te un subtipus seleccionem el sub tractat de forma automàtica
                if (subtramit.Subtipus.Count() == 1)
                {
                    this.SubTipus = subtramit.Subtipus.ToDictionary(x => x.Descripcio, y => y.Id);
                    // The picker is hidden before MostrarNewTramit runs, so the lone case goes
                    // straight to its fields.
                    this.HasSubTipusConciliacio = false;
                    this.MostrarNewTramit(tipus, subtramit.Subtipus.First().Descripcio);
                }
                else
                {
                    //Si es mes gran agafem el sub tipus i l'auto completem
                    this.SubTipus = subtramit.Subtipus.ToDictionary(x => x.Descripcio, y => y.Id);
                    // A type with zero subtypes also takes this branch and shows an empty picker
                    // while returning true.
                    this.HiddenNewTramit();
                    this.HasSubTipusConciliacio = true;
                    return true;
                }
            }
            else
            {
                this.HiddenNewTramit();
            }
            return false;
        }

    }
}
