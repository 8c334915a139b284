/*
 * Builds, in code, a form page for a conciliation request and binds it to
 * TramitConciliacioFormViewModel. There are three entry paths: a new request, an existing request
 * that is loaded by id, and a return from a subtramit that restores the saved type and subtype.
 * The type picker is filled from ViewModel.Tipus once the subtramit list has been fetched. Picking
 * a type reloads the subtype picker through LoadTipusSubCas, and picking a subtype calls
 * MostrarNewTramit. The IsValid and CreateTramit overrides check the dates and turn the form into
 * a TramitRequest, sending optional fields only when the chosen subtype's case configuration flags
 * them.
 */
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
        /// <summary>
        /// HeaderColor is shared by the header bar and every attach button. CaptionColor is used
        /// for section captions, and SaveColor for both save buttons.
        /// </summary>
        private static readonly Color HeaderColor = Color.FromHex("#656D78");
        private static readonly Color CaptionColor = Color.FromHex("#82858A");
        private static readonly Color SaveColor = Color.FromHex("#97D700");

        /// <summary>
        /// Holds this page once InitializeComponent runs. The attachment row templates use it as
        /// the binding source for their remove commands, so it must be set before those templates
        /// are created.
        /// </summary>
        private TramitConciliacioFormPage Page;
        /// <summary>
        /// Lists the request types. Its SelectedItem text is matched against subtramit descriptions
        /// in CreateTramit, so the picker entries must be those descriptions.
        /// </summary>
        private Picker TipusPermis;
        /// <summary>
        /// Lists the subtypes of the selected type. It is cleared and refilled each time the type
        /// changes or is restored.
        /// </summary>
        private Picker SupTipusPermis;
        private DatePicker DataIniciPicker;
        private DatePicker DataNaixementPicker;
        private DatePicker DataFiPicker;
        private Editor MotiuSolicitud;
        private Editor DistribucioSolicitud;
        private ListView AttachmentsListView;
        private ListView AttachmentsMedicListView;
        /// <summary>
        /// Dark translucent layer with a spinner, laid over the form and shown while the view
        /// model's IsBusy is true.
        /// </summary>
        private StackLayout overlay;

        /// <summary>
        /// Every TramitRequest built by CreateTramit carries this type.
        /// </summary>
        private const TipusTramit TipusTramit = Models.Tramits.TipusTramit.Conciliacio;
        /// <summary>
        /// Supplies the DialogService that IsValid uses for its alerts. Each constructor creates
        /// its own instance.
        /// </summary>
        private ServiceFactory ServiceFactory { get; set; }

        /// <summary>
        /// Opens a blank request. Nothing is loaded, so the pickers start with no selection.
        /// </summary>
        public TramitConciliacioFormPage(string fromPage)
            : base(new TramitConciliacioFormViewModel(fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();
        }

        /// <summary>
        /// Opens an existing request by id. Initialize runs first, so the pickers exist before the
        /// load handler can touch them.
        /// </summary>
        public TramitConciliacioFormPage(Guid id, string fromPage)
            : base(id, new TramitConciliacioFormViewModel(id, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            Initialize();

            // The handler is subscribed before LoadCommand runs so that the load-completed
            // notification is not missed.
            ViewModel.OnLoadEventHandler += ViewModel_OnLoadCompleted;
            // Initialize returns to this constructor at its first pending await, so the load can
            // start before the type picker is filled. For that reason the handler fills the type
            // picker itself when it is still empty.
            ViewModel.LoadCommand.Execute(id);
        }

        /// <summary>
        /// Used when returning to the form from a subtramit. No LoadCommand runs here;
        /// InitializeBack restores the type and subtype itself.
        /// </summary>
        public TramitConciliacioFormPage(string idSubtramit, string fromPage)
           : base(new TramitConciliacioFormViewModel(idSubtramit, fromPage))
        {
            ServiceFactory = new ServiceFactory();
            InitializeBack();
        }

        /// <summary>
        /// Reselects the loaded request's type and subtype in the pickers. It runs once the view
        /// model raises OnLoadEventHandler after LoadCommand.
        /// </summary>
        private void ViewModel_OnLoadCompleted(object sender, EventArgs e)
        {
            // A request with no type leaves both pickers unselected and the new-request section
            // hidden.
            if (ViewModel.TipusTamit != null)
            {
                if (TipusPermis.Items == null || TipusPermis.Items.Count == 0)
                {
                    PickerUtility.InitializePicker(TipusPermis, ViewModel.Tipus);
                }

                // The type must be selected before the next line, because LoadTipusSubCas is given
                // the selected item's text.
                PickerUtility.SelectInPicker(TipusPermis, ViewModel.TipusTamit);
                // The subtypes must be loaded for the selected type before the subtype picker is
                // filled from ViewModel.SubTipus.
                ViewModel.LoadTipusSubCas(TipusPermis.SelectedItem.ToString());

                // The picker is cleared first so the new subtypes replace the previous ones
                // instead of being appended to them.
                SupTipusPermis.Items.Clear();
                PickerUtility.InitializePicker(SupTipusPermis, ViewModel.SubTipus);

                // A loaded request with a type but no subtype keeps the subtype picker filled but
                // unselected.
                if (ViewModel.TipusSubTamit != null)
                {
                    PickerUtility.SelectInPicker(SupTipusPermis, ViewModel.TipusSubTamit);
                    // This is the same call OnSelectedSupTipusPermisChanged makes when the user
                    // picks a subtype, so a loaded request reaches the same state as a manual
                    // choice.
                    ViewModel.MostrarNewTramit(TipusPermis.SelectedItem.ToString(), SupTipusPermis.SelectedItem.ToString());
                }
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The constructor continues as soon as
        /// GetListSubtramits is pending.
        /// </summary>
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

                // The handler only acts on the last item. For example, with 3 attachments, the
                // item at index 2 equals 3 − 1 and triggers the resize.
                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsListView);
                }
            };

            // Same resize rule for the medical list, checked against that list's own ItemsSource.
            AttachmentsMedicListView.ItemAppearing += (sender, e) =>
            {
                var items = AttachmentsMedicListView.ItemsSource as IList;

                if (items.IndexOf(e.Item) == items.Count - 1)
                {
                    ResizeListView(AttachmentsMedicListView);
                }
            };
            
        }

        /// <summary>
        /// Mirrors Initialize, but the type and subtype come from the saved back information. The
        /// selection steps therefore run in this method after the await, rather than in a
        /// load-completed handler.
        /// </summary>
        private async void InitializeBack()
        {
            ViewModel.HiddenNewTramit();
            InitializeComponent();

            
            // When returning to this page, the type and subtype are restored from the saved
            // information and then reselected in the pickers below.
            await ViewModel.GetListSubtramitsAndAssignarTipusDesDeInfoBack();

            // Same fill-only-when-empty rule as in Initialize.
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

            
            // Same steps and order as ViewModel_OnLoadCompleted, using the type and subtype
            // assigned by GetListSubtramitsAndAssignarTipusDesDeInfoBack.
            if (ViewModel.TipusTamit != null)
            {
                // The picker is normally filled by the block above at this point, so this check
                // only refills it when ViewModel.Tipus gave no entries there.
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

        /// <summary>
        /// The general attach and photo handlers pass AttachmentsListView to the base helpers, so
        /// the new file joins that list.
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
        /// The medical handlers go through the Medic variants with AttachmentsMedicListView,
        /// keeping medical files in their own list and, later, in DocumentsAdjuntsMedics.
        /// </summary>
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
            // Guardat saves the request as a draft, while PendentAprovacio submits it.
            await OnSave(EstatTramit.Guardat);
        }

        /// <summary>
        /// Same save path as the GUARDAR button, differing only in the state passed to OnSave.
        /// </summary>
        private async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            await OnSave(EstatTramit.PendentAprovacio);
        }

        /// <summary>
        /// Shows at most one alert per call and returns false at the first rule that fails; true
        /// means every active rule passed.
        /// </summary>
        protected async override System.Threading.Tasks.Task<bool> IsValid()
        {
            // The start date must fall at least MinimAbansTramitacioDies days after today; the time
            // of day does not count. For example, with a minimum of 15 on 1 March, 16 March passes.
            if (ViewModel.DataInici.Date < DateTime.Today.AddDays(ViewModel.MinimAbansTramitacioDies))
            {
                // Mostrem l'error i aturem
                await ServiceFactory.DialogService.DisplayAlert("Notificació",
                        string.Format("La data d'inici ha de ser com a mínim {0} dies més gran que la data de petició.", ViewModel.MinimAbansTramitacioDies.ToString()));
                // Returning here skips the end-date check, so the user sees only the start-date
                // message.
                return false;
            }
            else if(ViewModel.HasActiuConciliacioDataFinal == true)
            { 
                // This compares full DateTime values, so equal start and end dates pass. For
                // example, start 10 May and end 10 May is accepted.
                if (ViewModel.DataInici > ViewModel.DataFi)
                {
                    // Mostrem l'error i aturem
                    await ServiceFactory.DialogService.DisplayAlert("Notificació",
                            "La data d'inici no pot ser més gran que la data de fi.");
                    return false;
                }
            }
            // Reached when the start date is far enough ahead and, where the end date is active,
            // the start is not after it.
            return true;
        }

        /// <summary>
        /// Assembles the request from the page's controls and the view model. The chosen subtramit
        /// and its case configuration decide which optional fields go into it.
        /// </summary>
        protected override TramitRequest CreateTramit(EstatTramit estat)
        {
            // Looks up the subtramit whose description equals the type picker's text. If two
            // entries share a description, the first one is used.
            var subtramit = ViewModel.llistatSubtramits.Where(o => o.Descripcio == TipusPermis.SelectedItem.ToString()).FirstOrDefault();
            Models.Subtramit_ConfiguracioCasEntry configuracioCas;

            // Observacions takes the motive editor's text, and the general attachments come from
            // the base GetDocuments.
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
                // Each medical attachment becomes one TramitRequestDocument tagged
                // DocumentUsuariMedic. Its Id and FileName are carried over unchanged.
                var attachments = new List<TramitRequestDocument>();
                foreach (var attach in base.ViewModel.AttachmentsMedic)
                {

                    var document = new TramitRequestDocument
                    {
                        Id = attach.Id,
                        NomDocument = attach.FileName,
                        TipusDocument = (int)TipusDocument.DocumentUsuariMedic,
                        Document = attach.Data != null ? attach.Data.DataArray.BytesToBase64String() : null
                    };

                    attachments.Add(document);
                }
                tramitRequest.DocumentsAdjuntsMedics = attachments.ToArray();
            }

            // With a single subtype, that subtype is used whatever the subtype picker shows.
            // Otherwise the subtype is taken from the picker's current selection.
            if (subtramit.Subtipus.Count == 1)
            {
                // The subtype Id string is parsed with new Guid, which throws FormatException for
                // text that is not a GUID.
                tramitRequest.Subtramit_ConfiguracioCas = new Guid(subtramit.Subtipus.First().Id);
                // The filter matches the first entry's own description, so this always returns
                // that same first entry.
                configuracioCas = subtramit.Subtipus.Where(o => o.Descripcio == subtramit.Subtipus.First().Descripcio).FirstOrDefault();
            }
            else
            {
                // Picks the subtype whose description equals the subtype picker's text; as with
                // the type, the first match wins.
                configuracioCas = subtramit.Subtipus.Where(o => o.Descripcio == SupTipusPermis.SelectedItem.ToString()).FirstOrDefault();
                tramitRequest.Subtramit_ConfiguracioCas = new Guid(configuracioCas.Id);
            }

            // Optional fields are only sent when the case configuration asks for them. Comparing
            // with true treats a missing flag as false, so values typed under another subtype are
            // not sent.
            if (configuracioCas.InformacioDataFinal == true)
            { 
            // With InformacioDataFinal false or unset, DataFinalConciliacio is left at the
            // request's default.
            tramitRequest.DataFinalConciliacio = this.ViewModel.DataFi;
            }

            if (configuracioCas.InformacioDataNaixement == true)
            {
                tramitRequest.DataNaixementMenors = this.ViewModel.DataNaixement;
            }

            if (configuracioCas.InformacioDistribucio == true)
            {
                // Sends the distribution editor's bound text as it stands.
                tramitRequest.DistribucioSetmanesPaternitatMaternitat = this.ViewModel.Distribucio;
            }

            if (configuracioCas.ReduccioUniforme == true)
            {
                tramitRequest.ReduccioUniforme = this.ViewModel.ReduccioUniforme;
            }

            return tramitRequest;
        }

        /// <summary>
        /// Wired to TipusPermis.SelectedIndexChanged in InitializeComponent, so it runs both for
        /// user choices and for selections made in code.
        /// </summary>
        public void OnSelectedTipusChanged(object sender, EventArgs e)
        {
            ViewModel.LoadTipusSubCas(TipusPermis.SelectedItem.ToString());
            // Changing the type discards the subtype choices of the previous type.
            SupTipusPermis.Items.Clear();
            // Fills the picker from the SubTipus list that LoadTipusSubCas has just refreshed for
            // the new type.
            PickerUtility.InitializePicker(SupTipusPermis, ViewModel.SubTipus);
        }

        /// <summary>
        /// Wired to SupTipusPermis.SelectedIndexChanged. A valid selection updates the view model
        /// with both the type and subtype texts.
        /// </summary>
        public void OnSelectedSupTipusPermisChanged(object sender, EventArgs e)
        {

            // Clearing the subtype picker can raise this event with no selection, so a null
            // selection is ignored.
            if (SupTipusPermis.SelectedItem != null)
            {
                ViewModel.MostrarNewTramit(TipusPermis.SelectedItem.ToString(), SupTipusPermis.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Wired to DataNaixementPicker.DateSelected. The existing-value check relies on
        /// DataNaixement having a value, since .Value is read directly. For example, birth on 15
        /// March with MesosFiPerDefecte of 4 gives an end date of 15 July.
        /// </summary>
        public void OnDateNaixementSelected(object sender, EventArgs e)
        {
            // This overwrites any end date already chosen with birth date plus MesosFiPerDefecte
            // months. AddMonths clamps to the month's last day, so 31 January plus 1 month gives
            // 28 or 29 February.
            ViewModel.DataFi = ViewModel.DataNaixement.Value.AddMonths(ViewModel.MesosFiPerDefecte);
        }

        /// <summary>
        /// Builds the entire view tree in code: a header with a back control bound to BackCommand,
        /// then a scrollable form of white sections, each shown or hidden by a view-model flag
        /// through CreateSection. After those come the two attachment areas with their lists and
        /// empty labels, the GUARDAR and GUARDAR I ENVIAR buttons, and the busy overlay stacked
        /// over the form in one AbsoluteLayout. Page is set first because the row templates built
        /// here bind their remove commands to it. It also creates the pickers and list views that
        /// the other methods use.
        /// </summary>
        private void InitializeComponent()
        {
            Page = this;
            Title = "NOU TRÀMIT";

            // Capçalera amb el botó de tornar enrere i el tipus de tràmit
            var backButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            backButton.SetBinding(Button.CommandProperty, "BackCommand");

            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");

            var backImage = new Image
            {
                Source = "ic_enrere.png",
                Aspect = Aspect.Fill,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(backImage, AbsoluteLayoutFlags.All);
            backImage.GestureRecognizers.Add(backTap);

            var backLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0, 0, 0, 1)
            };
            backLayout.Children.Add(backButton);
            backLayout.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 10, 0, 10),
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                Children = { backImage }
            });

            var tipusTramitLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White,
                Scale = 1,
                BackgroundColor = Color.Transparent
            };
            tipusTramitLabel.SetBinding(Label.TextProperty, "TipusTramit");

            var header = new ContentView
            {
                Padding = new Thickness(0, 0, 0, 0.2),
                BackgroundColor = HeaderColor,
                Content = new StackLayout
                {
                    BackgroundColor = HeaderColor,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 5, 0, 4.8),
                    Children = { backLayout, tipusTramitLabel }
                }
            };

            // Formulari
            var form = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15)
            };
            AbsoluteLayout.SetLayoutBounds(form, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(form, AbsoluteLayoutFlags.All);

            var usuariSection = CreateSection(null);
            usuariSection.IsVisible = false;
            usuariSection.Children.Add(CreateCaption("USUARI", 12));
            var usuariLabel = new Label { FontAttributes = FontAttributes.Bold };
            usuariLabel.SetBinding(Label.TextProperty, "Usuari");
            usuariSection.Children.Add(usuariLabel);
            form.Children.Add(usuariSection);

            var estatSection = CreateSection("HasEstatTramit");
            estatSection.Children.Add(CreateCaption("ESTAT DEL TRÀMIT", 12));
            var estatLabel = new Label { FontAttributes = FontAttributes.Bold };
            estatLabel.SetBinding(Label.TextProperty, "EstatTramit");
            estatSection.Children.Add(estatLabel);
            form.Children.Add(estatSection);

            var tipusSection = CreateSection("HasTipusConciliacio");
            tipusSection.Children.Add(CreateCaption("TIPUS CONCILIACIÓ", 12));
            TipusPermis = new Picker
            {
                Title = "Tipus de tàmit de conciliació",
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };
            TipusPermis.SelectedIndexChanged += OnSelectedTipusChanged;
            tipusSection.Children.Add(TipusPermis);
            form.Children.Add(tipusSection);

            var subTipusSection = CreateSection("HasSubTipusConciliacio");
            subTipusSection.Children.Add(CreateCaption("TIPUS SUBTRÀMIT", 12));
            SupTipusPermis = new Picker
            {
                Title = "Tipus de subtàmit",
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            };
            SupTipusPermis.SelectedIndexChanged += OnSelectedSupTipusPermisChanged;
            subTipusSection.Children.Add(SupTipusPermis);
            form.Children.Add(subTipusSection);

            var dataIniciSection = CreateSection("HasActiuConciliacioDataInici");
            dataIniciSection.Children.Add(CreateCaption("DATA INICI", 12));
            DataIniciPicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            DataIniciPicker.SetBinding(DatePicker.DateProperty, "DataInici");
            dataIniciSection.Children.Add(DataIniciPicker);
            form.Children.Add(dataIniciSection);

            var dataNaixementSection = CreateSection("HasActiuConciliacioDataNaixament");
            dataNaixementSection.Children.Add(CreateCaption("DATA NAIXEMENT MENOR", 12));
            DataNaixementPicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            DataNaixementPicker.DateSelected += OnDateNaixementSelected;
            DataNaixementPicker.SetBinding(DatePicker.DateProperty, "DataNaixement");
            dataNaixementSection.Children.Add(DataNaixementPicker);
            form.Children.Add(dataNaixementSection);

            var dataFiSection = CreateSection("HasActiuConciliacioDataFinal");
            dataFiSection.Children.Add(CreateCaption("DATA FI", 12));
            DataFiPicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            DataFiPicker.SetBinding(DatePicker.DateProperty, "DataFi");
            dataFiSection.Children.Add(DataFiPicker);
            form.Children.Add(dataFiSection);

            var motiuSection = CreateSection("HasActiuConciliacioDataInici");
            motiuSection.Children.Add(CreateCaption("MOTIU DE LA SOL·LICITUD", 12));
            MotiuSolicitud = new Editor { HeightRequest = 100 };
            MotiuSolicitud.SetBinding(Editor.TextProperty, "MotiuSolicitud");
            motiuSection.Children.Add(MotiuSolicitud);
            form.Children.Add(motiuSection);

            var reduccioSection = CreateSection("HasActiuConciliacioReduccioUniforme");
            reduccioSection.Children.Add(CreateCaption("REDUCCIÓ UNIFORME", 12));
            var reduccioSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                IsEnabled = true
            };
            reduccioSwitch.SetBinding(Switch.IsToggledProperty, "ReduccioUniforme");
            reduccioSection.Children.Add(reduccioSwitch);
            form.Children.Add(reduccioSection);

            var distribucioSection = CreateSection("HasActiuConciliacioDistribucio");
            distribucioSection.Children.Add(CreateCaption("DISTRIBUCIÓ", 12));
            DistribucioSolicitud = new Editor { HeightRequest = 100 };
            DistribucioSolicitud.SetBinding(Editor.TextProperty, "Distribucio");
            distribucioSection.Children.Add(DistribucioSolicitud);
            form.Children.Add(distribucioSection);

            // Documents adjunts
            var attachmentsSection = CreateSection("HasActiuConciliacioDataInici");
            var attachmentsCaption = CreateCaption("DOCUMENTS ADJUNTS", 15);
            attachmentsCaption.HorizontalTextAlignment = TextAlignment.Center;
            attachmentsSection.Children.Add(attachmentsCaption);

            var attachButtons = CreateButtonsLayout("HasActiuConciliacioDataInici");
            attachButtons.Children.Add(CreateButtonsGrid(
                CreateAttachButton("DOCUMENT", OnAttachButtonClicked),
                CreateAttachButton("FOTO", OnPhotoButtonClicked)));
            var onlyPhotoButton = CreateAttachButton("FOTO", OnPhotoButtonClicked);
            onlyPhotoButton.SetBinding(VisualElement.IsVisibleProperty, "HideAttachDcouments");
            attachButtons.Children.Add(onlyPhotoButton);
            attachmentsSection.Children.Add(attachButtons);

            var noAttachmentsLayout = CreateListLayout("HasActiuConciliacioDataInici");
            noAttachmentsLayout.Children.Add(CreateEmptyLabel("No hi ha cap document adjunt", "HideAttachments"));
            attachmentsSection.Children.Add(noAttachmentsLayout);

            var attachmentsLayout = CreateListLayout("HasActiuConciliacioDataInici");
            AttachmentsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = 60,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true,
                ItemTemplate = CreateAttachmentTemplate()
            };
            AttachmentsListView.SetBinding(ListView.ItemsSourceProperty, "Attachments");
            AttachmentsListView.SetBinding(VisualElement.IsVisibleProperty, "ShowAttachments");
            attachmentsLayout.Children.Add(AttachmentsListView);
            attachmentsSection.Children.Add(attachmentsLayout);
            form.Children.Add(attachmentsSection);

            // Documents mèdics adjunts
            var medicSection = CreateSection("HasActiuMedic");
            var medicCaption = CreateCaption("DOCUMENTS MÈDICS ADJUNTS", 15);
            medicCaption.HorizontalTextAlignment = TextAlignment.Center;
            medicSection.Children.Add(medicCaption);

            var medicButtons = CreateButtonsLayout("HasActiuMedic");
            medicButtons.Children.Add(CreateButtonsGrid(
                CreateAttachButton("DOCUMENT MÈDIC", OnAttachButtonClickedMedic),
                CreateAttachButton("FOTO MÈDICA", OnPhotoButtonClickedMedic)));
            var onlyPhotoMedicButton = CreateAttachButton("FOTO MÈDICA", OnPhotoButtonClickedMedic);
            onlyPhotoMedicButton.SetBinding(VisualElement.IsVisibleProperty, "HideAttachDcouments");
            medicButtons.Children.Add(onlyPhotoMedicButton);
            medicSection.Children.Add(medicButtons);

            var noMedicLayout = CreateListLayout("HasActiuMedic");
            noMedicLayout.Children.Add(CreateEmptyLabel("No hi ha cap document mèdic adjunt", "HideAttachmentsMedic"));
            medicSection.Children.Add(noMedicLayout);

            var medicLayout = CreateListLayout("HasActiuMedic");
            AttachmentsMedicListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                RowHeight = 60,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true,
                ItemTemplate = CreateAttachmentMedicTemplate()
            };
            AttachmentsMedicListView.SetBinding(ListView.ItemsSourceProperty, "AttachmentsMedic");
            AttachmentsMedicListView.SetBinding(VisualElement.IsVisibleProperty, "ShowAttachmentsMedic");
            medicLayout.Children.Add(AttachmentsMedicListView);
            medicSection.Children.Add(medicLayout);
            form.Children.Add(medicSection);

            // Botons de guardar
            var saveLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            saveLayout.SetBinding(VisualElement.IsVisibleProperty, "HasActiuConciliacioDataInici");

            var saveButton = new Button
            {
                BackgroundColor = SaveColor,
                Text = "GUARDAR",
                HeightRequest = 70,
                TextColor = Color.White
            };
            saveButton.Clicked += OnSaveButtonClicked;

            var saveSendButton = new Button
            {
                BackgroundColor = SaveColor,
                Text = "GUARDAR I ENVIAR",
                HeightRequest = 70,
                TextColor = Color.White
            };
            saveSendButton.Clicked += OnSaveSendButtonClicked;

            var saveGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            saveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            saveGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            saveGrid.Children.Add(saveButton, 0, 0);
            saveGrid.Children.Add(saveSendButton, 1, 0);
            saveLayout.Children.Add(saveGrid);
            form.Children.Add(saveLayout);

            // Capa d'espera
            var busyIndicator = new ActivityIndicator
            {
                Opacity = 1,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.White,
                IsRunning = true,
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            overlay = new StackLayout
            {
                Opacity = 0.4,
                BackgroundColor = Color.Black,
                Children = { busyIndicator }
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            overlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var body = new AbsoluteLayout();
            body.Children.Add(form);
            body.Children.Add(overlay);

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    header,
                    new ScrollView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Content = body
                    }
                }
            };
        }

        /// <summary>
        /// A null path adds no visibility binding, so the section stays visible unless IsVisible is
        /// set by hand.
        /// </summary>
        private static StackLayout CreateSection(string isVisiblePath)
        {
            // Every section has the same white, 15-unit padded vertical layout, so sections differ
            // only in their content and visibility flag.
            var section = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15)
            };
            if (isVisiblePath != null)
                section.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return section;
        }

        /// <summary>
        /// Gives captions one colour across the form. Only the size varies: 12 for field captions
        /// and 15 for attachment headings.
        /// </summary>
        private static Label CreateCaption(string text, double fontSize)
        {
            return new Label
            {
                TextColor = CaptionColor,
                Text = text,
                FontSize = fontSize
            };
        }

        /// <summary>
        /// Horizontal row padded 15 units above and below. It is shown only while its bound flag is
        /// true.
        /// </summary>
        private static StackLayout CreateButtonsLayout(string isVisiblePath)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 15, 0, 15)
            };
            layout.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return layout;
        }

        private static Grid CreateButtonsGrid(Button left, Button right)
        {
            var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            // The two-button grid follows ShowAttachDcouments, while the lone photo buttons follow
            // HideAttachDcouments. This lets a section offer either both choices or only the
            // photo.
            grid.SetBinding(VisualElement.IsVisibleProperty, "ShowAttachDcouments");
            // Two equal star columns split the width evenly. For example, a 300-unit-wide grid
            // gives each button 150.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.Children.Add(left, 0, 0);
            grid.Children.Add(right, 1, 0);
            return grid;
        }

        /// <summary>
        /// Every attach button uses the header colour and a 40-unit height. The given handler is
        /// subscribed directly to Clicked.
        /// </summary>
        private static Button CreateAttachButton(string text, EventHandler clicked)
        {
            var button = new Button
            {
                BackgroundColor = HeaderColor,
                Text = text,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                TextColor = Color.White
            };
            button.Clicked += clicked;
            return button;
        }

        private static StackLayout CreateListLayout(string isVisiblePath)
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            // Binds the list container's visibility, so a whole attachment area can be hidden by
            // one view-model flag.
            layout.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return layout;
        }

        /// <summary>
        /// The message is shown or hidden by its own flag, such as HideAttachments, separately from
        /// the list view.
        /// </summary>
        private static Label CreateEmptyLabel(string text, string isVisiblePath)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                Text = text
            };
            label.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return label;
        }

		// Row template for the general attachments list: a 60-unit icon column, a star-sized
		// name column and a 60-unit remove column, plus a 1-unit bottom row for the separator.
		// A fresh set of views is built on every call, so no view instance is shared between
		// cells.
		private DataTemplate CreateAttachmentTemplate()
		{
			// The factory runs for each cell the ListView creates. The per-item data reaches the
			// views only through their bindings.
			return new DataTemplate(() =>
			{
				RowDefinition rowBgDetalls = new RowDefinition();
				RowDefinition rowInferior = new RowDefinition();
				ColumnDefinition columnDocument = new ColumnDefinition();
				ColumnDefinition columnNomDocument = new ColumnDefinition();
				ColumnDefinition columnEliminarDocument = new ColumnDefinition();
				Image imageDocument = new Image();
				ContentView contentViewNomDocument = new ContentView();
				AbsoluteLayout absoluteLayoutDestroyDocument = new AbsoluteLayout();
				Button buttonDestroyDocument = new Button();
				StackLayout stackLayoutInferior = new StackLayout();

				Grid grid = new Grid()
				{
					RowSpacing = 0,
					ColumnSpacing = 0
				};

				//Definim files
				rowBgDetalls.Height = new GridLength(60);
				grid.RowDefinitions.Add(rowBgDetalls);
				rowInferior.Height = new GridLength(1);
				grid.RowDefinitions.Add(rowInferior);

				//Definim columnes
				columnDocument.Width = new GridLength(60);
				grid.ColumnDefinitions.Add(columnDocument);
				// The star column gets whatever width the two 60-unit columns leave. For example,
				// a 360-unit-wide row gives the name 240 units.
				columnNomDocument.Width = new GridLength(1, GridUnitType.Star);
				grid.ColumnDefinitions.Add(columnNomDocument);
				columnEliminarDocument.Width = new GridLength(60);
				grid.ColumnDefinitions.Add(columnEliminarDocument);

				//Imatge del document
				imageDocument.Source = "ic_document_gris.png";
				imageDocument.BackgroundColor = Xamarin.Forms.Color.White;
				imageDocument.Aspect = Aspect.AspectFit;
				Grid.SetColumn(imageDocument, 0);
				grid.Children.Add(imageDocument);

				//Nom del document
				contentViewNomDocument.Padding = new Thickness(10, 10, 10, 10);
				contentViewNomDocument.BackgroundColor = Xamarin.Forms.Color.White;
				contentViewNomDocument.VerticalOptions = LayoutOptions.FillAndExpand;
				contentViewNomDocument.HorizontalOptions = LayoutOptions.FillAndExpand;
				Grid.SetColumn(contentViewNomDocument, 1);
				// "Big" is resolved through FontTypeConverter as a named font size, so the final
				// size depends on the platform.
				var label = new Label() { TextColor = Color.Black, Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Big"), YAlign = TextAlignment.Center};
				// Shows the attachment item's FileName property.
				label.SetBinding (Label.TextProperty, new Binding ("FileName"));
				contentViewNomDocument.Content = label;
				grid.Children.Add(contentViewNomDocument);

				//Boto per eliminar document
				absoluteLayoutDestroyDocument.VerticalOptions = LayoutOptions.FillAndExpand;
				absoluteLayoutDestroyDocument.HorizontalOptions = LayoutOptions.FillAndExpand;
				absoluteLayoutDestroyDocument.BackgroundColor = Color.Transparent;
				Grid.SetColumn(absoluteLayoutDestroyDocument, 2);

				buttonDestroyDocument.BorderRadius = 0;
				// The cell's BindingContext is the attachment item, so the command has to be
				// reached through the page's BindingContext (the view model) rather than through
				// the item. This depends on Page already holding the view model when the binding
				// resolves.
				buttonDestroyDocument.SetBinding (Button.CommandProperty, new Binding("BindingContext.RemoveAttachmentCommand", source: Page));
				// "." passes the whole bound attachment to RemoveAttachmentCommand, so the command
				// receives the item itself, not its file name.
				buttonDestroyDocument.SetBinding (Button.CommandParameterProperty, new Binding ("."));
				// Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the button
				// fill the whole 60-unit remove column, so the full cell area is tappable.
				buttonDestroyDocument.SetValue (AbsoluteLayout.LayoutBoundsProperty, new Rectangle (0d, 0d, 1d, 1d));
				buttonDestroyDocument.SetValue (AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
				buttonDestroyDocument.BackgroundColor = Color.FromRgba (183, 191, 200, 255);
				absoluteLayoutDestroyDocument.Children.Add (buttonDestroyDocument);

				// The icon is added after the button, so it draws on top of it. It covers 60% of
				// the column, centred at (0.5, 0.5): in a 60x60 cell that is about 36x36 units.
				var imageEsborrar = new Image () {Source = "ic_estat_rebutjat_esborrar.png", Aspect=Aspect.AspectFit };
				imageEsborrar.SetValue (AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
				imageEsborrar.SetValue (AbsoluteLayout.LayoutBoundsProperty, new Rectangle (0.5d, 0.5d, .6d, .6d));
				imageEsborrar.BackgroundColor=Color.Transparent;

				// Because the icon sits above the button, taps on the icon's area may land on the
				// icon instead of the button.
				absoluteLayoutDestroyDocument.Children.Add (imageEsborrar);

				grid.Children.Add(absoluteLayoutDestroyDocument);


				//Linea inferior
				stackLayoutInferior.Padding = new Thickness (0, 0, 0, 1);
				stackLayoutInferior.BackgroundColor = Color.Transparent;
				// Spans only the first two columns (icon and name), so the separator line stops
				// before the remove column.
				Grid.SetColumnSpan(stackLayoutInferior, 2);
				// Row 1 is the 1-unit bottom row defined above, so the separator sits under the
				// icon and name.
				Grid.SetRow(stackLayoutInferior, 1);
				grid.Children.Add(stackLayoutInferior);

				// Wraps the grid in a ViewCell, the cell type the ListView expects from an
				// ItemTemplate.
				return new ViewCell { View = grid };
			});
		}

        /// <summary>
        /// Builds each attachment row: a 60-unit icon column, a star-width file name column and a
        /// 60-unit remove column, above a 1-unit separator row.
        /// </summary>
        private DataTemplate CreateAttachmentMedicTemplate()
        {
            // Has the same layout, images and colours as CreateAttachmentTemplate. The only
            // difference is that its remove button binds RemoveAttachmentMedicCommand, so removals
            // act on the medical list.
            return new DataTemplate(() =>
            {
                var row = new Grid()
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition {Height = new GridLength(60)},
                        new RowDefinition {Height = new GridLength(1)},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(60)},
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = new GridLength(60)},
                    }
                };

                // Column 0 holds the same grey document icon that the general list uses.
                var documentIcon = new Image()
                {
                    Source = "ic_document_gris.png",
                    BackgroundColor = Color.White,
                    Aspect = Aspect.AspectFit,
                };
                Grid.SetColumn(documentIcon, 0);
                row.Children.Add(documentIcon);

                var fileNameLabel = new Label()
                {
                    TextColor = Color.Black,
                    Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Big"),
                    YAlign = TextAlignment.Center,
                };
                // Binds to the medical attachment's FileName, the same property that CreateTramit
                // sends as NomDocument.
                fileNameLabel.SetBinding(Label.TextProperty, new Binding("FileName"));

                var fileNameContainer = new ContentView()
                {
                    Padding = new Thickness(10, 10, 10, 10),
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = fileNameLabel
                };
                Grid.SetColumn(fileNameContainer, 1);
                row.Children.Add(fileNameContainer);

                // The remove column, column 2, is an AbsoluteLayout so that the button and icon
                // can be stacked at proportional bounds.
                var containerAction = new AbsoluteLayout()
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                };
                Grid.SetColumn(containerAction, 2);

                var removeButton = new Button()
                {
                    BorderRadius = 0,
                    BackgroundColor = Color.FromRgba(183, 191, 200, 255),
                };
                // Proportional bounds (0, 0, 1, 1) make the button fill the whole action cell, so
                // the icon drawn over it stays inside the tap area.
                AbsoluteLayout.SetLayoutBounds(removeButton, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(removeButton, AbsoluteLayoutFlags.All);
                // The command is looked up on the page's binding context, not the row's, because
                // each row's binding context is the attachment item itself; binding relative to
                // the row would find no such command on the item.
                removeButton.SetBinding(Button.CommandProperty, new Binding
                {
                    Source = Page,
                    Path = "BindingContext.RemoveAttachmentMedicCommand",
                });
                // Path "." passes the row's own attachment item as the parameter, so the command
                // knows which attachment to remove.
                removeButton.SetBinding(Button.CommandParameterProperty, new Binding
                {
                    Path = ".",
                });
                containerAction.Children.Add(removeButton);

                var removeIcon = new Image()
                {
                    Source = "ic_estat_rebutjat_esborrar.png",
                    Aspect = Aspect.AspectFit,
                    BackgroundColor = Color.Transparent,
                };
                // With All flags, bounds are proportional: the icon is centred (0.5, 0.5) and
                // takes 60% of the 60x60 cell, about 36x36.
                AbsoluteLayout.SetLayoutFlags(removeIcon, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(removeIcon, new Rectangle(0.5, 0.5, .6, .6));
                // Added after the button so it draws on top; its transparent background keeps the
                // button colour visible around it.
                containerAction.Children.Add(removeIcon);

                // The action container is added only after both of its children, so the cell gets
                // it fully built.
                row.Children.Add(containerAction);


                var separator = new StackLayout()
                {
                    Padding = new Thickness(0, 0, 0, 1),
                    BackgroundColor = Color.Transparent,
                };
                // Spans only the first two columns, so the separator stops before the remove
                // column.
                Grid.SetColumnSpan(separator, 2);
                Grid.SetRow(separator, 1);
                row.Children.Add(separator);

                // Each call returns a new ViewCell around its own grid, so rows never share views.
                return new ViewCell { View = row };
            });
        }
    }
}
