using System;
using System.Collections.Generic;
using System.Linq;
using ZALLAFEN.Intranet.App.BL.Model.Tramit;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TramitConciliacioFormPage : TramitFormBaseContentPage<TramitConciliacioFormViewModel>
	{
        private static readonly Color HeaderColor = Color.FromHex("#656D78");
        private static readonly Color CaptionColor = Color.FromHex("#82858A");
        private static readonly Color SaveColor = Color.FromHex("#97D700");

        private TramitConciliacioFormPage Page;
        private Picker TipusPermis;
        private Picker SupTipusPermis;
        private DatePicker DataIniciPicker;
        private DatePicker DataNaixementPicker;
        private DatePicker DataFiPicker;
        private Editor MotiuSolicitud;
        private Editor DistribucioSolicitud;
        private ListView AttachmentsListView;
        private ListView AttachmentsMedicListView;
        private StackLayout overlay;

		public TramitConciliacioFormPage ()
		{
			InitializeComponent ();

            // Picker state is restored only when the view model has conciliation types. Otherwise
            // the type picker is hidden and the subtype picker gets the current subtype as its
            // only entry.
            if (ViewModel.TipusPermis.Any())
            {
                // This must run before the subtype selection below. Setting SelectedIndex fires
                // OnSelectedTipusChanged, which clears and refills SupTipusPermis. IndexOf gives
                // -1 when the saved type is not in the list, which leaves the picker unselected
                // and skips that refill.
                TipusPermis.SelectedIndex = ViewModel.TipusPermis.IndexOf(ViewModel.TipusTramit);
                // This index is looked up in the list just rebuilt for the selected type, so a
                // subtype from another type gives -1.
                SupTipusPermis.SelectedIndex = ViewModel.SupTipusPermis.IndexOf(ViewModel.SupTipusTramit);

                DataIniciPicker.Date = ViewModel.DataInici;
                DataNaixementPicker.Date = ViewModel.DataNaixement;
                DataFiPicker.Date = ViewModel.DataFi;

                MotiuSolicitud.Text = ViewModel.MotiuSolicitud;

                DistribucioSolicitud.Text = ViewModel.Distribucio;
            }
            else
            {
                // With no types there is nothing to pick, so only the subtype section stays
                // visible.
                ViewModel.HasTipusConciliacio = false;
                ViewModel.HasSubTipusConciliacio = true;
                ViewModel.SupTipusPermis.Add(ViewModel.SupTipusTramit);
            }

            // The list views keep their bound Attachments sources unless the view model provides
            // the combined lists.
            if (ViewModel.AllAttachments != null)
			    AttachmentsListView.ItemsSource = ViewModel.AllAttachments;
            if (ViewModel.AllAttachmentsMedic != null)
                AttachmentsMedicListView.ItemsSource = ViewModel.AllAttachmentsMedic;
		}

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
                ItemTemplate = new DataTemplate(new AttachmentsTemplate { root = this }.LoadDataTemplate)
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
                ItemTemplate = new DataTemplate(new AttachmentsMedicTemplate { root = this }.LoadDataTemplate)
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

        private static Label CreateCaption(string text, double fontSize)
        {
            return new Label
            {
                TextColor = CaptionColor,
                Text = text,
                FontSize = fontSize
            };
        }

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
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.Children.Add(left, 0, 0);
            grid.Children.Add(right, 1, 0);
            return grid;
        }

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
            layout.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return layout;
        }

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

        async void OnSelectedTipusChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            // SelectedIndex is -1 when the picker has no selection, for example while its items
            // are being replaced. Nothing is changed then.
            if (selectedIndex != -1)
            {
                ViewModel.TipusPermisSeleccionat = picker.Items[selectedIndex];
                // The subtype list is cleared before AddRange so that choosing a type again never
                // stacks entries from earlier choices.
                ViewModel.SupTipusPermis.Clear();

                picker.SelectedItem = ViewModel.TipusPermisSeleccionat;
                ViewModel.TipusTramit = ViewModel.TipusPermisSeleccionat;

                // Only conciliations whose TypeTramit matches the chosen type text become
                // subtypes. An empty match leaves the subtype picker empty.
                ViewModel.SupTipusPermis.AddRange(ViewModel.Conciliacio.Where(x => x.TypeTramit == picker.Items[selectedIndex]).ToList());
                // Inside this branch the index is never -1, so this always sets true.
                ViewModel.HasTipusConciliacio = selectedIndex != -1;
            }
        }

        void OnSelectedSupTipusPermisChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                ViewModel.SupTipusTramit = picker.Items[selectedIndex];
                ViewModel.SupTipusPermisSeleccionat = picker.Items[selectedIndex];
                picker.SelectedItem = ViewModel.SupTipusTramit;

                ViewModel.HasSubTipusConciliacio = selectedIndex != -1;
            }
        }

		void OnDateNaixementSelected(object sender, DateChangedEventArgs e)
		{
            // The handler acts only on events from the birth date picker.
            if (sender == DataNaixementPicker)
            _viewModel.DataNaixement = e.NewDate.Date;
		}

        async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // The editor text is copied into the view model first, because ValidatePage and
                // UpdateTramit read the view model, not the controls.
                ViewModel.MotiuSolicitud = MotiuSolicitud.Text;
                ViewModel.Distribucio = DistribucioSolicitud.Text;

                _viewModel.FieldFocus = false;
                string messageError = _viewModel.ValidatePage();

                if (string.IsNullOrEmpty(messageError)) //Si no hi ha error guarda el tramit com a nousvalors
                {
                    // The call waits for the save result. When the result is false, the form stays
                    // open with no message.
                    bool resultTramit = _viewModel.UpdateTramit(TypeStatusSend.NousValors).Result;
                    if (resultTramit)
                    {
                        ViewModel.CloseForm();
                    }
                }
                else
                {
                    await DisplayAlert("Nou Tramit", messageError, "OK");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the save, is shown in full to the user.
                // The prefix tells a save apart from a send.
                await DisplayAlert("Nou Tramit", "Desa: " + ex.ToString(), "OK");
            }
        }

        async void OnSaveSendButtonClicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.MotiuSolicitud = MotiuSolicitud.Text;
                ViewModel.Distribucio = DistribucioSolicitud.Text;

                _viewModel.FieldFocus = false;
                string messageError = _viewModel.ValidatePage();

                if (string.IsNullOrEmpty(messageError)) //Si no hi ha error guarda el tramit com a enviat
                {
                    // This is the same flow as GUARDAR, except that the tramit is stored as Enviat
                    // instead of NousValors.
                    bool resultTramit = _viewModel.UpdateTramit(TypeStatusSend.Enviat).Result;
                    if (resultTramit)
                    {
                        ViewModel.CloseForm();
                    }
                }
                else
                {
                    await DisplayAlert("Nou Tramit", messageError, "OK");
                }
            }
            catch (Exception ex)
            {
                 await DisplayAlert("Nou Tramit", "Envia: " + ex.ToString(), "OK");
            }
        }
    }
}
