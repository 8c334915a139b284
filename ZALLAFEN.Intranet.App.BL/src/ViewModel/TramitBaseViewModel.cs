/*
 * Holds the state shared by the request forms and detail pages: header texts, attachment lists and
 * the show and hide flags the page binds to. A derived class calls one of two constructors. The
 * Guid one only sets up LoadCommand, so the command must be executed with the id before anything
 * loads. The type one fills the user and type name at once for a new request. LoadCommand runs the
 * overridable LoadTramit inside Run and, only when it completes, raises OnLoadEventHandler so the
 * page can act on the filled values. Setting either of the first two attachment lists recomputes
 * its flag pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base for the request forms and details: the request's header (user, type, state, reasons),
    /// its attachment lists with their show and hide flags, and the command that loads it by id.
    /// </summary>
    public abstract class TramitBaseViewModel : ContentPageViewModel
    {
        /// <summary>
        /// Read through ManagerFactory on every access rather than kept in a field.
        /// </summary>
        protected TramitsManager TramitsManager => ManagerFactory.TramitsManager;

        /// <summary>
        /// Runs LoadTramit for the Guid it is given, then raises OnLoadEventHandler.
        /// </summary>
        public Command LoadCommand { get; }

        /// <summary>
        /// Raised only after LoadTramit returns without throwing; a failure stops the lambda before
        /// the invoke.
        /// </summary>
        public event EventHandler OnLoadEventHandler;

        string Usuari_;
        public string Usuari { get { return Usuari_; } set { Set(ref Usuari_, value); } }

        string TipusTramit_;
        public string TipusTramit { get { return TipusTramit_; } set { Set(ref TipusTramit_, value); } }

        string EstatTramit_;
        public string EstatTramit { get { return EstatTramit_; } set { Set(ref EstatTramit_, value); } }

        string MotiuAprovacioDenegacio_;
        public string MotiuAprovacioDenegacio { get { return MotiuAprovacioDenegacio_; } set { Set(ref MotiuAprovacioDenegacio_, value); } }

        string MotiuSolicitud_;
        public string MotiuSolicitud { get { return MotiuSolicitud_; } set { Set(ref MotiuSolicitud_, value); } }

        /// <summary>
        /// Starts false and is set only by LoadTramit, so a new request shows no state.
        /// </summary>
        bool HasEstatTramit_;
        public bool HasEstatTramit { get { return HasEstatTramit_; } set { Set(ref HasEstatTramit_, value); } }

        bool HasMotiuAprovacioDenegacio_;
        public bool HasMotiuAprovacioDenegacio { get { return HasMotiuAprovacioDenegacio_; } set { Set(ref HasMotiuAprovacioDenegacio_, value); } }

        bool ShowAttachments_;
        public bool ShowAttachments { get { return ShowAttachments_; } set { Set(ref ShowAttachments_, value); } }

        /// <summary>
        /// Each list's Show and Hide pair starts as the empty-list case: Show false, Hide true.
        /// </summary>
        bool HideAttachments_ = true;
        public bool HideAttachments { get { return HideAttachments_; } set { Set(ref HideAttachments_, value); } }

        bool ShowAttachmentsAprovador_;
        public bool ShowAttachmentsAprovador { get { return ShowAttachmentsAprovador_; } set { Set(ref ShowAttachmentsAprovador_, value); } }

        bool HideAttachmentsAprovador_ = true;
        public bool HideAttachmentsAprovador { get { return HideAttachmentsAprovador_; } set { Set(ref HideAttachmentsAprovador_, value); } }

        bool ShowAttachmentsMedic_;
        public bool ShowAttachmentsMedic { get { return ShowAttachmentsMedic_; } set { Set(ref ShowAttachmentsMedic_, value); } }

        bool HideAttachmentsMedic_ = true;
        public bool HideAttachmentsMedic { get { return HideAttachmentsMedic_; } set { Set(ref HideAttachmentsMedic_, value); } }

        /// <summary>
        /// This pair starts the other way round from the list pairs, with attaching shown by
        /// default.
        /// </summary>
        bool ShowAttachDcouments_ = true;
        public bool ShowAttachDcouments { get { return ShowAttachDcouments_; } set { Set(ref ShowAttachDcouments_, value); } }

        bool HideAttachDcouments_;
        public bool HideAttachDcouments { get { return HideAttachDcouments_; } set { Set(ref HideAttachDcouments_, value); } }

        RangeEnabledObservableCollection<AttachmentViewModel> Attachments_;
        public RangeEnabledObservableCollection<AttachmentViewModel> Attachments
        {
            get { return Attachments_; }
            // Set runs first, so CheckAttachments reads the new list; assigning null hides the
            // section.
            set { Set(ref Attachments_, value); CheckAttachments(); }
        }

        RangeEnabledObservableCollection<AttachmentViewModel> AttachmentsAprovador_;
        public RangeEnabledObservableCollection<AttachmentViewModel> AttachmentsAprovador
        {
            get { return AttachmentsAprovador_; }
            set { Set(ref AttachmentsAprovador_, value); CheckAttachments(); }
        }

        protected RangeEnabledObservableCollection<AttachmentViewModel> AttachmentsMedic_;
        public RangeEnabledObservableCollection<AttachmentViewModel> AttachmentsMedic
        {
            get { return AttachmentsMedic_; }
            // Unlike the other two lists, this setter does not call CheckAttachments, so
            // ShowAttachmentsMedic and HideAttachmentsMedic keep their values when the list
            // changes.
            set { Set(ref AttachmentsMedic_, value); }
        }

        /// <summary>
        /// An existing request, loaded by its id.
        /// </summary>
        protected TramitBaseViewModel(Guid id)
        {
            LoadCommand = new Command(OnLoad);
        }

        /// <summary>
        /// A new request of the given type, by the user signed in.
        /// </summary>
        protected TramitBaseViewModel(Models.Tramits.TipusTramit tipus)
        {
            LoadCommand = new Command(OnLoad);
            // Taken from the signed-in user's stored name, since a new request has no saved user
            // yet.
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = TramitsUtility.GetName(tipus);
        }

        /// <summary>
        /// The generic request: its header and the two attachment lists.
        /// </summary>
        protected virtual async Task LoadTramit(Guid id)
        {
            TramitEntry tramit = await TramitsManager.GetTramit(id);
            // The user shown is the signed-in name, not a value read from the loaded request.
            Usuari = ServiceFactory.InternalStorageService.Name;
            TipusTramit = tramit.TipusTramit;
            EstatTramit = tramit.EstatTramit;
            HasEstatTramit = true;
            // A blank or whitespace-only reason counts as none, so for example a single space
            // gives false and the reason row stays hidden.
            HasMotiuAprovacioDenegacio = !string.IsNullOrWhiteSpace(tramit.MotiuAprovacioDenegacio);
            MotiuAprovacioDenegacio = tramit.MotiuAprovacioDenegacio;
            MotiuSolicitud = tramit.MotiuSolicitud;
            // A null attachment list from the manager becomes an empty collection, so neither list
            // is null after a load and CheckAttachments then sets Show false and Hide true.
            Attachments = new RangeEnabledObservableCollection<AttachmentViewModel>(tramit.DocumentsAdjunts?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument))
                ?? new List<AttachmentViewModel>());
            AttachmentsAprovador = new RangeEnabledObservableCollection<AttachmentViewModel>(tramit.DocumentsAdjuntsAprovador?.Select(adjunt => new AttachmentViewModel(adjunt.NomDocument, adjunt.IdDocument))
                ?? new List<AttachmentViewModel>());
        }

        protected void CheckAttachments()
        {
            // Example: a list with 2 items gives Show true and Hide false, while null or an empty
            // list gives Show false and Hide true. Each pair is always set together, so the page
            // can bind to either one.
            ShowAttachments = Attachments_ != null && Attachments_.Count > 0;
            HideAttachments = !ShowAttachments;
            ShowAttachmentsAprovador = AttachmentsAprovador_ != null && AttachmentsAprovador_.Count > 0;
            HideAttachmentsAprovador = !ShowAttachmentsAprovador;
        }

        private async void OnLoad(object obj)
        {
            await Run(async () =>
            {
                // The command parameter must be a boxed Guid; any other value throws at this cast
                // inside Run.
                await LoadTramit((Guid)obj);
                OnLoadEventHandler?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
