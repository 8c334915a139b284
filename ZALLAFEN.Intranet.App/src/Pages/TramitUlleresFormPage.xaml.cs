/*
 * Form page that collects a permit type, a date, a mobile number, observations and attachments,
 * then builds a TramitRequest in a chosen state. The single-argument constructor opens an empty
 * form. The Guid constructor also runs the view model's LoadCommand for that id and copies the
 * loaded permit type and date into the controls when OnLoadEventHandler fires. The save buttons
 * pass Guardat or PendentAprovacio to the base OnSave. IsValid and CreateTramit override hooks of
 * the base page.
 */
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;

using System;
using System.Collections;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TramitUlleresFormPage : TramitFormBaseContentPage<TramitsUlleresFormViewModel>
    {
        const TipusTramit TipusTramit = TipusTramit.PeticioUlleres;

        /// <summary>
        /// Built from the enum on first access and then cached. Its keys are the texts shown in the
        /// TipusPermis picker, so CreateTramit maps the selected text back to the enum value
        /// through this dictionary.
        /// </summary>
        public Dictionary<string, TipusPermis> Tipus
        {
            get
            {
                return Tipus_ ?? (Tipus_ = EnumUtility.ToDictionary<TipusPermis>());
            }
        }

        private Dictionary<string, TipusPermis> Tipus_
        {
            get;
            set;
        }
        private ServiceFactory ServiceFactory
        {
            get;
            set;
        }
        public TramitUlleresFormPage(string fromPage) : base(new TramitsUlleresFormViewModel(fromPage))        
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        public TramitUlleresFormPage(Guid id, string fromPage) : base(id, new TramitsUlleresFormViewModel(id, fromPage))       
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
            // The handler is attached before LoadCommand runs, so a load that completes
            // synchronously still updates the picker and date.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            ViewModel.LoadCommand.Execute(id);
        }

        private void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            PickerUtility.SelectInPicker(TipusPermis, ViewModel.TipusPermis);
            DataPicker.Date = ViewModel.Data;
        }

        private void Initialize()
        {
            InitializeComponent();
            PickerUtility.InitializePicker(TipusPermis, Tipus);

            // ResizeListView is called only when the appearing item is the last one in
            // ItemsSource, not once per row.
            AttachmentsListView.ItemAppearing += (object sender, ItemVisibilityEventArgs e) =>
            {
                var list = AttachmentsListView.ItemsSource as IList;
                if (list.IndexOf(e.Item) == list.Count - 1)
                {
                    this.ResizeListView(AttachmentsListView);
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
            await OnSave(EstatTramit.PendentAprovacio);
        }

        protected override async System.Threading.Tasks.Task<bool> IsValid()
        {
            // SelectedIndex is -1 when nothing is chosen. Rejecting that case here keeps the
            // Items[SelectedIndex] lookup in CreateTramit in range.
            if (TipusPermis.SelectedIndex < 0)
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha seleccionat cap tipus de permís");
                return false;
            }
            if (!RegexUtility.IsPhoneNumber(Mobil.Text))
            {
                await ServiceFactory.DialogService.DisplayAlert("Notificació", "El telèfon mòbil introduït no és vàlid");
                return false;
            }
            return true;
        }

        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            // The approver comments start empty. The permit type comes from the picker's selected
            // text looked up in Tipus.
            return new TramitRequest
            {
                TramitIDValue = TramitIdValue,
                ComentarisAprovador = string.Empty,
                TipusPermis = this.Tipus[TipusPermis.Items[TipusPermis.SelectedIndex]],
                Data = DataPicker.Date,
                Telefon = Mobil.Text,
                TipusTramit = TipusTramit.PeticioUlleres,
                Observacions = MotiuSolicitud.Text,
                EstatTramit = estat,
                DocumentsAdjunts = GetDocuments()
            };

        }
    }
}
