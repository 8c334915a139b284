/*
 * Builds the form page for a request of type EnviamentJustificants, where the user picks a
 * justificant kind, enters a mobile number and observations, and adds attachments or photos. The
 * Tipus dictionary maps display names to TipusJustificant values. It fills the TipusJustificant
 * control at start-up and turns the selected text back into a value in CreateTramit. When an id is
 * given, the page waits for the view model's load event and then selects the loaded kind. The two
 * save buttons differ only in the EstatTramit they pass to the base OnSave, and IsValid and
 * CreateTramit override the base page.
 */
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitEnvJustFormPage : TramitFormBaseContentPage<TramitEnvJustFormViewModel>
    {
        
        /// <summary>
        /// Fixed request type stamped onto every TramitRequest that CreateTramit builds.
        /// </summary>
        private const TipusTramit TipusTramit = TipusTramit.EnviamentJustificants;

        private Dictionary<string, TipusJustificant> Tipus_
        {
            get;
            set;
        }
        
        public Dictionary<string, TipusJustificant> Tipus
        {
            get
            {
                // Built once on first access and then reused, so the control items and the lookup
                // in CreateTramit share the same keys.
                if (Tipus_ == null)
                {
                    // Keys are the display names from TramitsUtility.GetName, which lets the
                    // selected item's text be used directly as a lookup key.
                    Tipus_ = EnumUtility.ToDictionary<TipusJustificant>(tipus => TramitsUtility.GetName(tipus));
                }

                return Tipus_;
            }
        }

        private ServiceFactory ServiceFactory
        {
            get;
            set;
        }

        public TramitEnvJustFormPage(string fromPage)
            : base(new TramitEnvJustFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();

            this.Initialize();
        }

        public TramitEnvJustFormPage(Guid id, string fromPage)
            : base(id, new TramitEnvJustFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();

            this.Initialize();

            // The handler is attached before LoadCommand runs, so the completion event is not
            // missed.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;

            ViewModel.LoadCommand.Execute(id);
        }

        void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            // Shows the justificant kind held by the loaded view model as the current selection.
            TipusJustificant.SelectInPicker(ViewModel.TipusJustificant);
        }

        private void Initialize()
        {
            this.InitializeComponent();

            // Must come after InitializeComponent, because the control only exists once the XAML
            // has been loaded.
            TipusJustificant.InitializePicker(this.Tipus);

            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsListView.ItemsSource as IList;

                // Resizes only when the last row appears; for example, with 3 attachments the row
                // at index 2 (3 - 1) triggers it.
                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };
        }

        private async void OnAttachButtonClicked(object sender, EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        private async void OnPhotoButtonClicked(object sender, EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }

        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.Guardat);
        }

        /// <summary>
        /// Saving with PendentAprovacio sends the request, while Guardat keeps it as a draft.
        /// </summary>
        private async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.PendentAprovacio);
        }

        protected override async Task<bool> IsValid()
        {
            // A SelectedIndex of -1 means nothing was chosen. The checks run in order and return
            // at the first failure, so at most one alert is shown.
            if (TipusJustificant.SelectedIndex < 0)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap tipus de justificant");

                return false;
            }
            else if (!RegexUtility.IsPhoneNumber(Mobil.Text))
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "El telèfon mòbil introduït no és vàlid");

                return false;
            }
            else if (string.IsNullOrWhiteSpace(Observacions.Text))
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'han introduït un motiu de la sol·licitud");

                return false;
            }

            return true;
        }

        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            return new TramitRequest
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusJustificant = this.Tipus[TipusJustificant.Items[TipusJustificant.SelectedIndex]],
                Telefon = Mobil.Text,
                TipusTramit = TipusTramit,
                Observacions = Observacions.Text,
                EstatTramit = estat,
                DocumentsAdjunts = GetDocuments()
            };
        }
    }
}
