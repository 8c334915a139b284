using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Control;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel>
    {
        /// <summary>
        /// Builds the whole page in code; each section's visibility and text come from bindings.
        /// </summary>
        private void InitializeComponent()
        {
            var headerColor = new Color(0.3960784375667572, 0.4274509847164154, 0.47058823704719543, 1d);
            var captionColor = new Color(0.5098039507865906, 0.5215686559677124, 0.5411764979362488, 1d);

            Page = this;
            Title = "DETALL DE TRÀMIT";

            var rootStack = new StackLayout { Spacing = 0d };

            // Header with back navigation and request type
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

            var backImageStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10d, 10d, 0d, 10d),
                WidthRequest = 40d,
                HorizontalOptions = LayoutOptions.Center
            };
            backImageStack.Children.Add(backImage);

            var backLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0d, 0d, 0d, 1d)
            };
            backLayout.Children.Add(backButton);
            backLayout.Children.Add(backImageStack);

            var tipusTramitLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.White,
                Scale = 1d,
                BackgroundColor = Color.Transparent
            };
            tipusTramitLabel.SetBinding(Label.TextProperty, "TipusTramit");

            var headerStack = new StackLayout
            {
                BackgroundColor = headerColor,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0d, 5d, 0d, 4.8)
            };
            headerStack.Children.Add(backLayout);
            headerStack.Children.Add(tipusTramitLabel);

            var header = new ContentView
            {
                Padding = new Thickness(0d, 0d, 0d, 0.2),
                BackgroundColor = headerColor,
                Content = headerStack
            };
            rootStack.Children.Add(header);

            // Scrollable detail content
            var scroll = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
            var absolute = new AbsoluteLayout();

            var contentStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15d, 15d, 15d, 15d)
            };
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);

            // Usuari
            var usuariStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d),
                IsVisible = false
            };
            usuariStack.Children.Add(new Label { TextColor = captionColor, Text = "USUARI", FontSize = 12d });
            var usuariLabel = new Label { FontAttributes = FontAttributes.Bold };
            usuariLabel.SetBinding(Label.TextProperty, "Usuari");
            usuariStack.Children.Add(usuariLabel);
            contentStack.Children.Add(usuariStack);

            // Tràmit
            var tramitStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            tramitStack.Children.Add(new Label { TextColor = captionColor, Text = "TRÀMIT", FontSize = 12d });
            var tramitLabel = new Label { FontAttributes = FontAttributes.Bold };
            tramitLabel.SetBinding(Label.TextProperty, "TramitDescripcio");
            tramitStack.Children.Add(tramitLabel);
            contentStack.Children.Add(tramitStack);

            // Tipus (subtràmit)
            var subTramitStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            subTramitStack.SetBinding(VisualElement.IsVisibleProperty, "HasSubTramit");
            subTramitStack.Children.Add(new Label { TextColor = captionColor, Text = "TIPUS", FontSize = 12d });
            var subTramitLabel = new Label { FontAttributes = FontAttributes.Bold };
            subTramitLabel.SetBinding(Label.TextProperty, "SubTramitDescripcio");
            subTramitStack.Children.Add(subTramitLabel);
            contentStack.Children.Add(subTramitStack);

            // Estat del tràmit
            var estatOuterStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };

            var estatGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            estatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            estatGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60d) });
            estatGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90d) });

            var estatTextStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60d,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            Grid.SetColumn(estatTextStack, 0);
            Grid.SetRow(estatTextStack, 0);
            estatTextStack.Children.Add(new Label { TextColor = captionColor, Text = "ESTAT DEL TRÀMIT", FontSize = 12d });
            var estatLabel = new Label { FontAttributes = FontAttributes.Bold };
            estatLabel.SetBinding(Label.TextProperty, "EstatTramit");
            estatTextStack.Children.Add(estatLabel);
            estatGrid.Children.Add(estatTextStack);

            var estatIconStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60d,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            Grid.SetColumn(estatIconStack, 1);
            Grid.SetRow(estatIconStack, 0);

            var estatIconLayout = new AbsoluteLayout { HeightRequest = 60d, WidthRequest = 60d };

            var estatShape = new ShapeView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            estatShape.SetValue(ShapeView.ShapeTypeProperty, ShapeType.Circle);
            estatShape.SetBinding(ShapeView.StrokeColorProperty, "EstatColor");
            estatShape.SetBinding(BoxView.ColorProperty, "EstatColor");
            AbsoluteLayout.SetLayoutFlags(estatShape, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(estatShape, new Rectangle(0.5, 0.5, 1d, 1d));
            estatIconLayout.Children.Add(estatShape);

            var estatIcon = new Image
            {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            estatIcon.SetBinding(Image.SourceProperty, "EstatIcon");
            AbsoluteLayout.SetLayoutFlags(estatIcon, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(estatIcon, new Rectangle(0.5, 0.5, 0.5, 0.5));
            estatIconLayout.Children.Add(estatIcon);

            estatIconStack.Children.Add(estatIconLayout);
            estatGrid.Children.Add(estatIconStack);
            estatOuterStack.Children.Add(estatGrid);
            contentStack.Children.Add(estatOuterStack);

            // Data inici
            var dataIniciStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            dataIniciStack.Children.Add(new Label { TextColor = captionColor, Text = "DATA INICI", FontSize = 12d });
            var dataIniciLabel = new Label { FontAttributes = FontAttributes.Bold };
            dataIniciLabel.SetBinding(Label.TextProperty, "DataInici");
            dataIniciStack.Children.Add(dataIniciLabel);
            contentStack.Children.Add(dataIniciStack);

            // Data naixement menor
            var dataNaixementStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            dataNaixementStack.SetBinding(VisualElement.IsVisibleProperty, "HasActiuConciliacioDataNaixament");
            dataNaixementStack.Children.Add(new Label { TextColor = captionColor, Text = "DATA NAIXEMENT MENOR", FontSize = 12d });
            var dataNaixementLabel = new Label { FontAttributes = FontAttributes.Bold };
            dataNaixementLabel.SetBinding(Label.TextProperty, "DataNaixement");
            dataNaixementStack.Children.Add(dataNaixementLabel);
            contentStack.Children.Add(dataNaixementStack);

            // Data fi
            var dataFiStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            dataFiStack.SetBinding(VisualElement.IsVisibleProperty, "HasActiuConciliacioDataFinal");
            dataFiStack.Children.Add(new Label { TextColor = captionColor, Text = "DATA FI", FontSize = 12d });
            var dataFiLabel = new Label { FontAttributes = FontAttributes.Bold };
            dataFiLabel.SetBinding(Label.TextProperty, "DataFi");
            dataFiStack.Children.Add(dataFiLabel);
            contentStack.Children.Add(dataFiStack);

            // Reducció uniforme
            var reduccioStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            reduccioStack.SetBinding(VisualElement.IsVisibleProperty, "HasActiuConciliacioReduccioUniforme");
            reduccioStack.Children.Add(new Label { TextColor = captionColor, Text = "REDUCCIÓ UNIFORME", FontSize = 12d });
            var reduccioSwitch = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                IsEnabled = false
            };
            reduccioSwitch.SetBinding(Switch.IsToggledProperty, "ReduccioUniforme");
            reduccioStack.Children.Add(reduccioSwitch);
            contentStack.Children.Add(reduccioStack);

            // Distribució
            var distribucioStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            distribucioStack.SetBinding(VisualElement.IsVisibleProperty, "HasActiuConciliacioDistribucio");
            distribucioStack.Children.Add(new Label { TextColor = captionColor, Text = "DISTRIBUCIÓ", FontSize = 12d });
            var distribucioLabel = new Label { FontAttributes = FontAttributes.Bold };
            distribucioLabel.SetBinding(Label.TextProperty, "Distribucio");
            distribucioStack.Children.Add(distribucioLabel);
            contentStack.Children.Add(distribucioStack);

            // Motiu de la sol·licitud
            var motiuStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            motiuStack.Children.Add(new Label { TextColor = captionColor, Text = "MOTIU DE LA SOL·LICITUD", FontSize = 12d });
            var motiuLabel = new Label { FontAttributes = FontAttributes.Bold };
            motiuLabel.SetBinding(Label.TextProperty, "MotiuSolicitud");
            motiuStack.Children.Add(motiuLabel);
            contentStack.Children.Add(motiuStack);

            // Documents adjunts
            StackAttachmentsListView = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            StackAttachmentsListView.Children.Add(new Label { TextColor = captionColor, Text = "DOCUMENTS ADJUNTS", FontSize = 12d });
            var noAttachmentsLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                Text = "No hi ha cap document adjunt"
            };
            noAttachmentsLabel.SetBinding(VisualElement.IsVisibleProperty, "HideAttachments");
            StackAttachmentsListView.Children.Add(noAttachmentsLabel);

            AttachmentsRepeaterView = new RepeaterView();
            AttachmentsRepeaterView.SetBinding(RepeaterView.ItemsSourceProperty, "Attachments");
            AttachmentsRepeaterView.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            AttachmentsRepeaterView.SetBinding(VisualElement.IsVisibleProperty, "ShowAttachments");
            AttachmentsRepeaterView.SetValue(StackLayout.SpacingProperty, 10d);
            var attachmentsTemplate = new DataTemplate();
            ((IDataTemplate)attachmentsTemplate).LoadTemplate = new AttachmentItemTemplateLoader
            {
                parentValues = new object[] { attachmentsTemplate, AttachmentsRepeaterView, StackAttachmentsListView, contentStack, absolute, scroll, rootStack, this },
                root = this
            }.LoadDataTemplate;
            AttachmentsRepeaterView.SetValue(RepeaterView.ItemTemplateProperty, attachmentsTemplate);
            StackAttachmentsListView.Children.Add(AttachmentsRepeaterView);
            contentStack.Children.Add(StackAttachmentsListView);

            // Documents mèdics
            StackAttachmentsMedicListView = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = new Thickness(15d)
            };
            StackAttachmentsMedicListView.SetBinding(VisualElement.IsVisibleProperty, "HasActiuMedic");
            StackAttachmentsMedicListView.Children.Add(new Label { TextColor = captionColor, Text = "DOCUMENTS MÈDICS", FontSize = 12d });
            var noAttachmentsMedicLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                Text = "No hi ha cap document mèdic adjunt"
            };
            noAttachmentsMedicLabel.SetBinding(VisualElement.IsVisibleProperty, "HideAttachmentsMedic");
            StackAttachmentsMedicListView.Children.Add(noAttachmentsMedicLabel);

            AttachmentsMedicListView = new RepeaterView();
            AttachmentsMedicListView.SetBinding(RepeaterView.ItemsSourceProperty, "AttachmentsMedic");
            AttachmentsMedicListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            AttachmentsMedicListView.SetBinding(VisualElement.IsVisibleProperty, "ShowAttachmentsMedic");
            AttachmentsMedicListView.SetValue(StackLayout.SpacingProperty, 10d);
            var attachmentsMedicTemplate = new DataTemplate();
            ((IDataTemplate)attachmentsMedicTemplate).LoadTemplate = new AttachmentMedicItemTemplateLoader
            {
                parentValues = new object[] { attachmentsMedicTemplate, AttachmentsMedicListView, StackAttachmentsMedicListView, contentStack, absolute, scroll, rootStack, this },
                root = this
            }.LoadDataTemplate;
            AttachmentsMedicListView.SetValue(RepeaterView.ItemTemplateProperty, attachmentsMedicTemplate);
            StackAttachmentsMedicListView.Children.Add(AttachmentsMedicListView);
            contentStack.Children.Add(StackAttachmentsMedicListView);

            // Validacions
            var validacionsStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0d, 15d, 0d, 15d)
            };
            ValidacionsListView = new RepeaterView();
            ValidacionsListView.SetBinding(RepeaterView.ItemsSourceProperty, "Validacions");
            ValidacionsListView.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            ValidacionsListView.SetValue(StackLayout.SpacingProperty, 10d);
            var validacionsTemplate = new DataTemplate();
            ((IDataTemplate)validacionsTemplate).LoadTemplate = new ValidacioItemTemplateLoader
            {
                parentValues = new object[] { validacionsTemplate, ValidacionsListView, validacionsStack, contentStack, absolute, scroll, rootStack, this },
                root = this
            }.LoadDataTemplate;
            ValidacionsListView.SetValue(RepeaterView.ItemTemplateProperty, validacionsTemplate);
            validacionsStack.Children.Add(ValidacionsListView);
            contentStack.Children.Add(validacionsStack);

            absolute.Children.Add(contentStack);

            // Busy overlay
            overlay = new StackLayout
            {
                Opacity = 0.4,
                BackgroundColor = Color.Black
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            overlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var busyIndicator = new ActivityIndicator
            {
                Opacity = 1d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.White,
                IsRunning = true,
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(1d, 1d, -1d, -1d));
            overlay.Children.Add(busyIndicator);
            absolute.Children.Add(overlay);

            scroll.Content = absolute;
            rootStack.Children.Add(scroll);
            Content = rootStack;
        }
    }
}
