/*
 * Form page that creates or edits a PermisMatrimonial request from the Observacions text, the
 * picked date and the attached documents. The id constructor also loads an existing request into
 * the view model and copies its date into the picker once loading ends. IsValid and CreateTramit
 * are overrides that the base page's OnSave relies on when either save button is pressed.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.Services;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitPermMatFormPage : TramitFormBaseContentPage<TramitPermMatFormViewModel>
    {
        private const TipusTramit TipusTramit = Models.Tramits.TipusTramit.PermisMatrimonial;

        private ServiceFactory ServiceFactory { get; set; }
        public TramitPermMatFormPage(string fromPage) : base(new TramitPermMatFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        public TramitPermMatFormPage(Guid id, string fromPage) : base(id, new TramitPermMatFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
            // Subscribed before LoadCommand runs, so a load that completes at once still reaches
            // the handler.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            ViewModel.LoadCommand.Execute(id);
        }

        private void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            // The loaded date must go into the picker, because CreateTramit reads the date from
            // DataPicker and not from the view model.
            DataPicker.Date = ViewModel.Data;
        }

        private void Initialize()
        {
            InitializeComponent();
            // Resizes only when the last item appears; with three attachments, index 2 equals
            // Count - 1, so the list resizes once all rows are shown.
            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var list= AttachmentsListView.ItemsSource as System.Collections.IList;
                if (list.IndexOf(e.Item) == list.Count - 1) {
                    ResizeListView(AttachmentsListView);
                }
            };
        }

        async void OnAttachButtonClicked(object sender, System.EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        async void OnPhotoButtonClicked(object sender, System.EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }
        async void OnSaveButtonClicked(object sender, System.EventArgs e)
        {
            // Saving uses state Guardat, while the save-and-send button below uses
            // PendentAprovacio.
            await OnSave(EstatTramit.Guardat);
        }
        async void OnSaveSendButtonClicked(object sender, System.EventArgs e)
        {
            await OnSave(EstatTramit.PendentAprovacio);
        }

        protected override async Task<bool> IsValid()
        {
            // Text that is whitespace only counts as missing, and save stops after the alert.
            if (string.IsNullOrWhiteSpace(Observacions.Text))
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'han introduït un motiu de la sol·licitud");
                return false;
            }

            return true;
        }

        protected override TramitRequest CreateTramit(Models.Tramits.EstatTramit estat)
        {
            // Approver comments start empty, and the date is the one in the picker.
            return new TramitRequest()
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusTramit = TipusTramit.PermisMatrimonial,
                Observacions = Observacions.Text,
                EstatTramit = estat,
                Data = DataPicker.Date,
                DocumentsAdjunts = GetDocuments(),
            };
        }

    }
}
