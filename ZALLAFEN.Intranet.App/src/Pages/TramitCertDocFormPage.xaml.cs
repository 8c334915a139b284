/*
 * Create-or-edit form for a certificate-type tramit request. It fills the TipusSolicitud picker
 * from a name-to-enum map. When opened with an id, it loads the existing request through the view
 * model and reselects the loaded type once loading completes. The attach, photo and save handlers
 * hand off to base-page methods. IsValid and CreateTramit are overrides that check the form and
 * turn its controls into a TramitRequest.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitCertDocFormPage : TramitFormBaseContentPage<TramitsCertDocFormViewModel>
    {
        const TipusTramit TipusTramit = Models.Tramits.TipusTramit.Certificat;

        /// <summary>
        /// Cache behind Tipus, mapping each TipusSolicitud display name to its enum value.
        /// </summary>
        private Dictionary<string, TipusSolicitud> Tipus_ { get; set; }
        private ServiceFactory ServiceFactory { get; set; }
        public Dictionary<string, TipusSolicitud> Tipus
        {
            get
            {
                // Built once on first access. CreateTramit looks up the picked item's text in this
                // map, so the picker items must be these same keys.
                if (Tipus_ == null)
                {
                    Tipus_ = EnumUtility.ToDictionary<TipusSolicitud>(tipus => TramitsUtility.GetName(tipus));
                }
                return Tipus_;
            }
        }

        public TramitCertDocFormPage(string fromPage) : base(new TramitsCertDocFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        public TramitCertDocFormPage(Guid id, string fromPage)
            : base(id, new TramitsCertDocFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
            // Subscribing before LoadCommand runs means a load that completes straight away still
            // triggers the reselect.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            ViewModel.LoadCommand.Execute(id);
        }

        private void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            // TipusSolicitud here is the picker control, not the enum type. It is set from the
            // value the view model just loaded.
            TipusSolicitud.SelectInPicker(ViewModel.TipusSolicitud);
        }

        private void Initialize()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the named controls used here.
            TipusSolicitud.InitializePicker(Tipus);
            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                // When the last item scrolls into view, the list view is resized.
                var collection = AttachmentsListView.ItemsSource as System.Collections.IList;
                //got to the bottom of the list
                if (collection.IndexOf(e.Item) == collection.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };
        }

        async void OnAttachButtonClicked(object sender, EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        async void OnPhotoButtonClicked(object sender, EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }

        async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.Guardat);
        }

        async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            // Same save path as the plain save button, differing only in the state stored.
            await OnSave(EstatTramit.PendentAprovacio);
        }

        protected async override Task<bool> IsValid()
        {
            // A SelectedIndex of -1 means no type has been chosen.
            if (TipusSolicitud.SelectedIndex < 0)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap tipus de sol·licitud");
                return false;
            }

            if (string.IsNullOrWhiteSpace(Observacions.Text))
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'han introduït un motiu de la sol·licitud");
                return false;
            }

            return true;
        }

        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            // Indexing Items by SelectedIndex requires a chosen type, which IsValid checks. The
            // stored type is the enum mapped from the picked name.
            return new TramitRequest()
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusSolicitud = Tipus[TipusSolicitud.Items[TipusSolicitud.SelectedIndex]],
                TipusTramit = Models.Tramits.TipusTramit.Certificat,
                Observacions = Observacions.Text,
                EstatTramit = estat,
                DocumentsAdjunts = GetDocuments()
            };
        }
    }
}
