/*
 * A form page for one kind of request (TipusTramit.AvancamentNomina) that collects a mobile
 * number, an amount, a reason and attachments. One constructor opens an empty form and the other
 * edits an existing request by id. The button handlers pass a target state to the base class's
 * OnSave. The IsValid and CreateTramit overrides supply the checks and the request object, reading
 * the XAML controls directly. Alerts are shown through a ServiceFactory that each constructor
 * creates.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZALLAFEN.Intranet.App.BL.Services;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitAvaNomFormPage : TramitFormBaseContentPage<TramitAvaNomFormViewModel>
    {
        private const ZALLAFEN.Intranet.App.Models.Tramits.TipusTramit TipusTramit = ZALLAFEN.Intranet.App.Models.Tramits.TipusTramit.AvancamentNomina;

        /// <summary>
        /// Set in both constructors before Initialize; IsValid uses its DialogService for
        /// validation alerts.
        /// </summary>
        private ServiceFactory ServiceFactory { get; set; }

        public TramitAvaNomFormPage(string fromPage)
            : base(new TramitAvaNomFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        public TramitAvaNomFormPage(Guid id, string fromPage)
            : base(id, new TramitAvaNomFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();

            Initialize();

            // Only the edit constructor loads data. The load runs after Initialize, so the XAML
            // controls already exist when the record arrives.
            ViewModel.LoadCommand.Execute(id);
        }

        private void Initialize()
        {
            InitializeComponent();

            // The list is resized once its last item appears. For example, with three items, the
            // item at index 2 matches Count - 1 = 2 and triggers the resize.
            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsListView.ItemsSource as System.Collections.IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };
        }

        /// <summary>
        /// The list view is passed so the base handler can show the new attachment in it.
        /// </summary>
        private async void OnAttachButtonClicked(object sender, EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        private async void OnPhotoButtonClicked(object sender, EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }

        /// <summary>
        /// Guardat only stores the request, without submitting it.
        /// </summary>
        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.Guardat);
        }

        private async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            // Saving and sending submits the request for approval.
            await OnSave(EstatTramit.PendentAprovacio);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so each attempt shows at most one
        /// alert.
        /// </summary>
        protected override async Task<bool> IsValid()
        {
            if (!RegexUtility.IsPhoneNumber(this.Mobil.Text))
            {
                await this.ServiceFactory.DialogService.DisplayAlert("Notificació", "El telèfon mòbil introduït no és vàlid");
                return false;
            }

            // Blank text, or text that the parse in CreateTramit would refuse in the shared number
            // format, counts as no amount.
            if (string.IsNullOrWhiteSpace(this.Quantitat.Text) || !Decimal.TryParse(this.Quantitat.Text, System.Globalization.NumberStyles.Number, FormatUtility.NumberFormatInfo, out _))
            {
                await this.ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap quantitat");
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.Observacions.Text))
            {
                await this.ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'han introduït un motiu de la sol·licitud");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The amount is parsed with the same FormatUtility format that IsValid accepted. The
        /// approver comment starts empty, and attachments come from the base class's GetDocuments.
        /// </summary>
        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            return new TramitRequest
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusTramit = ZALLAFEN.Intranet.App.Models.Tramits.TipusTramit.AvancamentNomina,
                Observacions = this.Observacions.Text,
                EstatTramit = estat,
                Quantitat = Decimal.Parse(this.Quantitat.Text, FormatUtility.NumberFormatInfo),
                Telefon = Mobil.Text,
                DocumentsAdjunts = GetDocuments()
            };
        }
    }
}
