/*
 * Runs a Xamarin.Forms form for creating or editing a pass request for an employee or a family
 * member. Both pickers are filled from enum dictionaries that map display text to values. In edit
 * mode, the view model's load-completed event selects the stored values in the pickers. The save
 * buttons hand a state to the base OnSave, while IsValid checks the pickers and phone number and
 * CreateTramit turns picker texts back into enum values through the same dictionaries.
 */
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitPassiEmpFormPage : TramitFormBaseContentPage<TramitsPassiEmpFormViewModel>
    {
        private Dictionary<string, TipusPassi> TipusPassi_ { get; set; }
        public Dictionary<string, TipusPassi> Tipus
        {
            // Built once on first access. CreateTramit indexes this dictionary with the selected
            // picker text, so that text must be one of its keys.
            get { return TipusPassi_ ?? (TipusPassi_ = EnumUtility.ToDictionary<TipusPassi>()); }
        }

        private Dictionary<string, MotiuSolicitud> MotiuSolicitud_ { get; set; }
        public Dictionary<string, MotiuSolicitud> Motiu
        {
            // Keys come from TramitsUtility.GetName instead of the default enum text, so lookups
            // in CreateTramit must use those same names.
            get { return MotiuSolicitud_ ?? (MotiuSolicitud_ = EnumUtility.ToDictionary<MotiuSolicitud>(e => TramitsUtility.GetName(e))); }
        }

        private ServiceFactory ServiceFactory { get; set; }

        // create new
        public TramitPassiEmpFormPage(string fromPage) : base(new TramitsPassiEmpFormViewModel(fromPage)) 
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        /// <summary>
        /// The constant shares its name with the enum type, so the right-hand side qualifies the
        /// type by namespace.
        /// </summary>
        private const TipusTramit TipusTramit = Models.Tramits.TipusTramit.PassiEmpleatOFamiliar;

        // edit
        public TramitPassiEmpFormPage(System.Guid id, string fromPage) : base(id, new TramitsPassiEmpFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();

            // The handler is subscribed before LoadCommand runs, so a load that completes during
            // Execute still updates the pickers.
            this.ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            this.ViewModel.LoadCommand.Execute(id);
        }

        private void ViewModel_OnLoadCompleted(object sender, System.EventArgs e)
        {
            PickerUtility.SelectInPicker(TipusPassi,this.ViewModel.TipusPassi);
            PickerUtility.SelectInPicker(MotiuSolicitud,this.ViewModel.MotiuSolicitud);
        }

        private void Initialize() 
        {
            InitializeComponent();

            // The generic argument resolves to the enum type and the argument to the XAML picker,
            // which share the name.
            PickerUtility.InitializePicker<TipusPassi>(TipusPassi, Tipus);
            TipusPassi.SelectedIndexChanged += (sender, e) =>
            {
                var picker = (Picker)sender;
                // SelectedIndex is -1 when nothing is selected. Only this picker pushes its text
                // into the view model; the reason picker is read directly in CreateTramit.
                if (picker.SelectedIndex != -1 && ViewModel != null)
                    ViewModel.TipusPassi = picker.Items[picker.SelectedIndex];
            };

            PickerUtility.InitializePicker<Models.Tramits.MotiuSolicitud>(MotiuSolicitud, Motiu);

            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsListView.ItemsSource as IList;
                // Resizes only once the last item appears. For example, with three attachments the
                // resize happens when the item at index 2 appears.
                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };
        }

        private async void OnAttachButtonClicked(object sender, System.EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        private async void OnPhotoButtonClicked(object sender, System.EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }

        private async void OnSaveButtonClicked(object sender, System.EventArgs e)
        {
            // Guardat saves a draft. PendentAprovacio, used by the send button, saves and sends
            // the request.
            await OnSave(EstatTramit.Guardat);
        }

        private async void OnSaveSendButtonClicked(object sender, System.EventArgs e)
        {
            await OnSave(EstatTramit.PendentAprovacio);
        }

        protected override async Task<bool> IsValid()
        {
            // Checks run in order and stop at the first failure, so the user sees a single alert.
            if (TipusPassi.SelectedIndex < 0)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap tipus de passi");
                return false;
            }

            if (!RegexUtility.IsPhoneNumber(Mobil.Text)) {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "El telèfon mòbil introduït no és vàlid");
                return false;
            }

            if (MotiuSolicitud.SelectedIndex < 0)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap tipus de sol·licitud");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Indexing Items with SelectedIndex needs both pickers to have a selection, which IsValid
        /// checks; an index of -1 would throw.
        /// </summary>
        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            return new TramitRequest()
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusPassi = Tipus[TipusPassi.Items[TipusPassi.SelectedIndex]],
                Telefon = Mobil.Text,
                TipusTramit = TramitPassiEmpFormPage.TipusTramit,
                MotiuSolicitud = Motiu[MotiuSolicitud.Items[MotiuSolicitud.SelectedIndex]],
                Observacions = Comentaris.Text,
                EstatTramit = estat,
                Nom = FamiliarNom.Text,
                Cognom1 = FamiliarPrimerCognom.Text,
                Cognom2 = FamiliarSegonCognom.Text,
                DocumentsAdjunts = GetDocuments()
            };
        }
    }
}
