using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioFormPage : TramitFormBaseContentPage<TramitConciliacioFormViewModel>
    {
        private const TipusTramit TipusTramit = Models.Tramits.TipusTramit.EixirConciliacio;
        private ServiceFactory ServiceFactory { get; set; }

        public TramitConciliacioFormPage(string fromPage)
            : base(new TramitConciliacioFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        public TramitConciliacioFormPage(Guid id, string fromPage)
            : base(id, new TramitConciliacioFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();

            // The handler is subscribed before LoadCommand runs so that the load-completed
            // notification is not missed.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            ViewModel.LoadCommand.Execute(id);
        }

        public TramitConciliacioFormPage(string idSubtramit, string fromPage)
           : base(new TramitConciliacioFormViewModel(idSubtramit, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            InitializeBack();
        }

        private void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            if (ViewModel.TipusTamit != null)
            {
                if (TipusPermis.Items == null || TipusPermis.Items.Count == 0)
                {
                    PickerUtility.InitializePicker(TipusPermis, ViewModel.Tipus);
                }

                PickerUtility.SelectInPicker(TipusPermis, ViewModel.TipusTamit);
                // The subtypes must be loaded for the selected type before the subtype picker is
                // filled from ViewModel.SubTipus.
                ViewModel.LoadTipusSubCas(TipusPermis.SelectedItem.ToString());

                // The picker is cleared first so the new subtypes replace the previous ones
                // instead of being appended to them.
                SupTipusPermis.Items.Clear();
                PickerUtility.InitializePicker(SupTipusPermis, ViewModel.SubTipus);

                if (ViewModel.TipusSubTamit != null)
                {
                    PickerUtility.SelectInPicker(SupTipusPermis, ViewModel.TipusSubTamit);
                    ViewModel.MostrarNewTramit(TipusPermis.SelectedItem.ToString(), SupTipusPermis.SelectedItem.ToString());
                }
            }
        }

        private async void Initialize()
        {
            // The new-request section is hidden before the controls are built, and only shown
            // again once a type and subtype are chosen.
            ViewModel.HiddenNewTramit();
            InitializeComponent();

            // The subtramit list must be fetched before the type picker is filled from
            // ViewModel.Tipus.
            await ViewModel.GetListSubtramits();

            // The type picker is only filled when empty, so a repeated fill does not duplicate its
            // entries.
            if (TipusPermis.Items == null || TipusPermis.Items.Count == 0)
            {
                PickerUtility.InitializePicker(TipusPermis, ViewModel.Tipus);
            }

            // The list view is resized once its last item appears, so that all attachments fit on
            // the page.
            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsListView.ItemsSource as IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };

            AttachmentsMedicListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsMedicListView.ItemsSource as IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsMedicListView);
                }
            };
            
        }

        private async void InitializeBack()
        {
            ViewModel.HiddenNewTramit();
            InitializeComponent();

            
            // When returning to this page, the type and subtype are restored from the saved
            // information and then reselected in the pickers below.
            await ViewModel.GetListSubtramitsAndAssignarTipusDesDeInfoBack();

            if (TipusPermis.Items == null || TipusPermis.Items.Count == 0)
            {
                PickerUtility.InitializePicker(TipusPermis, ViewModel.Tipus);
            }

            AttachmentsListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsListView.ItemsSource as IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };

            AttachmentsMedicListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsMedicListView.ItemsSource as IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsMedicListView);
                }
            };

            
            if (ViewModel.TipusTamit != null)
            {
                if (TipusPermis.Items == null || TipusPermis.Items.Count == 0)
                {
                    PickerUtility.InitializePicker(TipusPermis, ViewModel.Tipus);
                }

                PickerUtility.SelectInPicker(TipusPermis, ViewModel.TipusTamit);
                ViewModel.LoadTipusSubCas(TipusPermis.SelectedItem.ToString());

                SupTipusPermis.Items.Clear();
                PickerUtility.InitializePicker(SupTipusPermis, ViewModel.SubTipus);

                if (ViewModel.TipusSubTamit != null)
                {
                    PickerUtility.SelectInPicker(SupTipusPermis, ViewModel.TipusSubTamit);
                    ViewModel.MostrarNewTramit(TipusPermis.SelectedItem.ToString(), SupTipusPermis.SelectedItem.ToString());
                }
            }
        }

        private async void OnAttachButtonClicked(object sender, EventArgs e)
        {
            await OnAttach(AttachmentsListView);
        }

        private async void OnPhotoButtonClicked(object sender, EventArgs e)
        {
            await OnPhoto(AttachmentsListView);
        }

        private async void OnAttachButtonClickedMedic(object sender, EventArgs e)
        {
            await OnAttachMedic(AttachmentsMedicListView);
        }

        private async void OnPhotoButtonClickedMedic(object sender, EventArgs e)
        {
            await OnPhotoMedic(AttachmentsMedicListView);
        }

        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            // Esborrany saves the request as a draft, while Solicitat submits it.
            await OnSave(EstatTramit.Esborrany);
        }

        private async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.Solicitat);
        }

        protected async override System.Threading.Tasks.Task<bool> IsValid()
        {
            // The start date must fall strictly later than now plus MinimAbansTramitacioDies days,
            // and the time of day counts. For example, with a minimum of 15 and now at 1 March
            // 10:00, a start of 16 March 10:00 is rejected and 16 March 10:01 passes.
            if (ViewModel.DataInici <= DateTime.Now.AddDays(ViewModel.MinimAbansTramitacioDies))
            {
                // Mostrem l'error i aturem
                await ServiceFactory.DialogService.DisplayAlert("Notificació",
                        string.Format("La data d'inici ha de ser com a mínim {0} dies més gran que la data de petició.", ViewModel.MinimAbansTramitacioDies.ToString()));
                return false;
            }
            else if(ViewModel.HasActiuConciliacioDataFinal == true)
            { 
                if (ViewModel.DataInici > ViewModel.DataFi)
                {
                    // Mostrem l'error i aturem
                    await ServiceFactory.DialogService.DisplayAlert("Notificació",
                            "La data d'inici no pot ser més gran que la data de fi.");
                    return false;
                }
            }
            return true;
        }

        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            var descripcio = ViewModel.llistatSubtramits.Where(o => o.Descripcio == TipusPermis.SelectedItem.ToString()).FirstOrDefault();
            Models.Subtramit_ConfiguracioCasEntry configuracioCas;

            var tramitRequest = new TramitRequest
            {
                TramitIDValue = this.TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusTramit = TipusTramit,
                Observacions = MotiuSolicitud.Text,
                EstatTramit = estat,
                DataIniciConciliacio = ViewModel.DataInici,
                DocumentsAdjunts = GetDocuments()
            };

            // Medical attachments go in their own array. The array stays unset when there are
            // none.
            if (base.ViewModel.AttachmentsMedic != null && base.ViewModel.AttachmentsMedic.Count > 0)
            {
                var attachments = new List<TramitRequestDocument>();
                foreach (var attach in base.ViewModel.AttachmentsMedic)
                {

                    var document = new TramitRequestDocument
                    {
                        Id = attach.Id,
                        NomDocument = attach.FileName,
                        TipusDocument = 4,
                        Document = attach.Data != null ? attach.Data.DataArray.BytesToBase64String() : null
                    };

                    attachments.Add(document);
                }
                tramitRequest.DocumentsAdjuntsMedics = attachments.ToArray();
            }

            // With a single subtype, that subtype is used whatever the subtype picker shows.
            // Otherwise the subtype is taken from the picker's current selection.
            if (descripcio.Subtipus.Count == 1)
            {
                tramitRequest.Subtramit_ConfiguracioCas = new Guid(descripcio.Subtipus.First().Id);
                configuracioCas = descripcio.Subtipus.Where(o => o.Descripcio == descripcio.Subtipus.First().Descripcio).FirstOrDefault();
            }
            else
            {
                configuracioCas = descripcio.Subtipus.Where(o => o.Descripcio == SupTipusPermis.SelectedItem.ToString()).FirstOrDefault();
                tramitRequest.Subtramit_ConfiguracioCas = new Guid(configuracioCas.Id);
            }

            // Optional fields are only sent when the case configuration asks for them. Comparing
            // with true treats a missing flag as false, so values typed under another subtype are
            // not sent.
            if (configuracioCas.InformacioDataFinal == true)
            { 
            tramitRequest.DataFinalConciliacio = this.ViewModel.DataFi;
            }

            if (configuracioCas.InformacioDataNaixement == true)
            {
                tramitRequest.DataNaixementMenors = this.ViewModel.DataNaixement;
            }

            if (configuracioCas.InformacioDistribucio == true)
            {
                tramitRequest.DistribucioSetmanesPaternitatMaternitat = this.ViewModel.Distribucio;
            }

            if (configuracioCas.ReduccioUniforme == true)
            {
                tramitRequest.ReduccioUniforme = this.ViewModel.ReduccioUniforme;
            }

            return tramitRequest;
        }

        public void OnSelectedTipusChanged(object sender, EventArgs e)
        {
            ViewModel.LoadTipusSubCas(TipusPermis.SelectedItem.ToString());
            // Changing the type discards the subtype choices of the previous type.
            SupTipusPermis.Items.Clear();
            PickerUtility.InitializePicker(SupTipusPermis, ViewModel.SubTipus);
        }

        public void OnSelectedSupTipusPermisChanged(object sender, EventArgs e)
        {

            // Clearing the subtype picker can raise this event with no selection, so a null
            // selection is ignored.
            if (SupTipusPermis.SelectedItem != null)
            {
                ViewModel.MostrarNewTramit(TipusPermis.SelectedItem.ToString(), SupTipusPermis.SelectedItem.ToString());
            }
        }

        public void OnDateNaixementSelected(object sender, EventArgs e)
        {
            // This overwrites any end date already chosen with birth date plus MesosFiPerDefecte
            // months. AddMonths clamps to the month's last day, so 31 January plus 1 month gives
            // 28 or 29 February.
            ViewModel.DataFi = ViewModel.DataNaixement.Value.AddMonths(ViewModel.MesosFiPerDefecte);
        }
    }
}
