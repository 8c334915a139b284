/*
 * Shows the detail of one conciliation request. The whole view tree is built in code, and every
 * field binds to a TramitConciliacioDetailViewModel created from the request id and the page it
 * was opened from. InitializeComponent lays out a header with a back command and a scrolling
 * column of labelled sections whose visibility follows view model flags. A busy overlay sits above
 * that content in the same absolute layout. Three RepeaterViews list general attachments, medical
 * attachments and approval steps, and each approval step nests its own RepeaterView of the
 * approver's documents. The row templates bind taps to view model commands reached through the
 * page's BindingContext and pass the tapped item.
 */
using System;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Control;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel>
    {
        /// <summary>
        /// InitializeComponent assigns this first, before any template can run, and
        /// LoadDataTemplate uses it as the binding source for its tap command.
        /// </summary>
        private TramitConciliacioDetailPage Page;
        private StackLayout StackAttachmentsListView;
        private StackLayout StackAttachmentsMedicListView;
        /// <summary>
        /// The overlay is added after contentStack in the same AbsoluteLayout with full
        /// proportional bounds, so while IsBusy is true it covers the content in translucent black.
        /// </summary>
        private StackLayout overlay;
        /// <summary>
        /// Bound to Attachments and shown by ShowAttachments, while the empty-state label uses
        /// HideAttachments, so the view model must keep those two flags opposite.
        /// </summary>
        private RepeaterView AttachmentsRepeaterView;
        /// <summary>
        /// The same pattern as the general list, using ShowAttachmentsMedic and
        /// HideAttachmentsMedic. Its whole section is also hidden unless HasActiuMedic is true.
        /// </summary>
        private RepeaterView AttachmentsMedicListView;
        /// <summary>
        /// No flag hides this list; a null or empty Validacions just leaves it with no children.
        /// </summary>
        private RepeaterView ValidacionsListView;

        /// <summary>
        /// The view model is built from id and fromPage and handed to the base constructor, which
        /// runs before InitializeComponent.
        /// </summary>
        public TramitConciliacioDetailPage(Guid id, string fromPage) : base(new TramitConciliacioDetailViewModel(id, fromPage))
        {
            // Bindings here name their paths as strings, so nothing checks at build time that the
            // view model has those properties.
            InitializeComponent();
        }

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
            AttachmentsRepeaterView.SetValue(RepeaterView.ItemTemplateProperty, CreateAttachmentItemTemplate());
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
            AttachmentsMedicListView.SetValue(RepeaterView.ItemTemplateProperty, CreateAttachmentMedicTemplate());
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
            ValidacionsListView.SetValue(RepeaterView.ItemTemplateProperty, CreateValidacioTemplate());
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

        /// <summary>
        /// Builds one row per attachment, a 60-unit square icon column beside a star-width file
        /// name column.
        /// </summary>
        private DataTemplate CreateAttachmentItemTemplate()
        {
            // The factory runs once per row, so each row gets its own grid and gesture recognizer.
            return new DataTemplate(() =>
            {
                // Zero spacing leaves no gaps, so each row measures exactly 60 + 1 = 61 units.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                // The 1-unit second row holds no child and only reserves space below each 60-unit
                // entry.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var tapGesture = new TapGestureRecognizer();
                // The row's BindingContext is the attachment item, so the command is reached
                // through the page (source: this) and its BindingContext, the view model; the name
                // must match the view model property exactly or the tap silently does nothing.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DiplayAttachmentCommand", source: this));
                // "." passes the whole attachment item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // The recognizer is attached to the grid, so a tap on either the icon or the name
                // fires it.
                grid.GestureRecognizers.Add(tapGesture);

                var documentImage = new Image
                {
                    Source = "ic_document_gris.png",
                    BackgroundColor = Color.White,
                    Aspect = Aspect.AspectFit
                };
                // The row defaults to 0, so the icon fills the 60 by 60 top-left cell.
                Grid.SetColumn(documentImage, 0);
                grid.Children.Add(documentImage);

                // The size "Big" is turned into a Font by FontTypeConverter, the same conversion
                // the other two row templates use.
                var fileNameLabel = new Label
                {
                    TextColor = Color.Black,
                    Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Big"),
                    YAlign = TextAlignment.Center
                };
                // FileName is read from the attachment item that RepeaterView sets as this row's
                // BindingContext.
                fileNameLabel.SetBinding(Label.TextProperty, "FileName");

                // The wrapper gives the name 10 units of padding on each side and a white fill
                // across the star column.
                var fileNameContainer = new ContentView
                {
                    Padding = new Thickness(10, 0, 10, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = fileNameLabel
                };
                Grid.SetColumn(fileNameContainer, 1);
                grid.Children.Add(fileNameContainer);

                // RepeaterView then sets this grid's BindingContext to the attachment, which the
                // "." parameter and FileName bindings resolve against.
                return grid;
            });
        }

		/// <summary>
		/// Uses the same layout and tap binding as CreateAttachmentItemTemplate, but the tap runs
		/// the medical-document command and each row draws a grey separator in its 1-unit row.
		/// </summary>
		private DataTemplate CreateAttachmentMedicTemplate ()
		{
			// RepeaterView runs this factory once per medical attachment each time it repopulates.
			return new DataTemplate (() => {
				var grid = new Grid {
					RowSpacing = 0.0,
					ColumnSpacing = 0.0
				};
				// Each row is 61 units tall: 60 for content plus a 1-unit separator row.
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
				// The 60-unit icon column leaves the rest to the star column; for example, a row
				// 300 units wide gives the name 240 units.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var tap = new TapGestureRecognizer ();
				// The source is the page, not the row: inside the template the binding context is
				// the attachment item, so the command must be looked up on the page's own
				// BindingContext (the view model). The path must match the view model property
				// name exactly, as a wrong name only fails silently.
				tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DiplayAttachmentMedicCommand", source: this));
				// "." passes the whole attachment item as the command parameter.
				tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				grid.GestureRecognizers.Add (tap);

				var icon = new Image {
					Source = "ic_document_gris.png",
					BackgroundColor = Color.White,
					Aspect = Aspect.AspectFit
				};
				Grid.SetColumn (icon, 0);
				grid.Children.Add (icon);

				var fileName = new Label {
					TextColor = Color.Black,
					Font = (Font)new FontTypeConverter ().ConvertFromInvariantString ("Big"),
					YAlign = TextAlignment.Center
				};
				// An explicit Binding object has the same effect here as passing the path string.
				fileName.SetBinding (Label.TextProperty, new Binding ("FileName"));

				var content = new ContentView {
					Padding = new Thickness (10.0, 0.0, 10.0, 0.0),
					BackgroundColor = Color.White,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Content = fileName
				};
				Grid.SetColumn (content, 1);
				grid.Children.Add (content);

				// With no children, the 1-unit bottom padding together with the light grey fill is
				// what draws the line.
				var separator = new StackLayout {
					Padding = new Thickness (0.0, 0.0, 0.0, 1.0),
					BackgroundColor = new Color (0.800000011920929, 0.800000011920929, 0.800000011920929, 1.0)
				};
				// Spanning both columns makes the separator run under the icon as well.
				Grid.SetColumnSpan (separator, 2);
				// Row 1 is the 1-unit row, so the line sits directly below the 60-unit content.
				Grid.SetRow (separator, 1);
				grid.Children.Add (separator);

				return grid;
			});
		}

        /// <summary>
        /// One approval step per area. A fresh set of views is built for each step, bound to its
        /// TramitValidacioEntry.
        /// </summary>
        private DataTemplate CreateValidacioTemplate()
        {
            // RepeaterView runs this once per entry in Validacions, so each approval step gets its
            // own card and its own nested document list.
            return new DataTemplate(() =>
            {
                // Each section below is also a white stack padded by 15, so its text ends up inset
                // by 15 + 15 = 30 units from the card's edge.
                var responseValidation = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };

                // Static heading with no binding; it reads the same for every request.
                var requestSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };
                requestSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "PETICIÓ D'APROVACIÓ",
                    FontSize = 15
                });
                responseValidation.Children.Add(requestSection);

                var areaSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };
                areaSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "ÀREA",
                    FontSize = 12
                });
                var area = new Label { FontAttributes = FontAttributes.Bold };
                // nameof ties the path to TramitValidacioEntry, so renaming the property breaks
                // the build instead of leaving the label unbound, unlike the string paths used
                // elsewhere on this page.
                area.SetBinding(Label.TextProperty, nameof(TramitValidacioEntry.AreaName));
                areaSection.Children.Add(area);
                responseValidation.Children.Add(areaSection);

                var statusSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };
                statusSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "ESTAT",
                    FontSize = 12
                });
                // Colour and text are bound separately; EstatColorValidacio must yield a value the
                // binding can apply as a Color, and the two should change together so the colour
                // matches the status.
                var status = new Label { FontAttributes = FontAttributes.Bold };
                status.SetBinding(Label.TextColorProperty, nameof(TramitValidacioEntry.EstatColorValidacio));
                status.SetBinding(Label.TextProperty, nameof(TramitValidacioEntry.EstatTramit));
                statusSection.Children.Add(status);
                responseValidation.Children.Add(statusSection);

                // The reason block is bound to ShowMotiuValidacio, so an empty reason still shows its
                // heading unless the view model clears that flag.
                var motiuSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };
                motiuSection.SetBinding(VisualElement.IsVisibleProperty, nameof(TramitValidacioEntry.ShowMotiuValidacio));
                motiuSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "MOTIU",
                    FontSize = 12
                });
                var motiu = new Label { FontAttributes = FontAttributes.Bold };
                motiu.SetBinding(Label.TextProperty, nameof(TramitValidacioEntry.MotiuValidacio));
                motiuSection.Children.Add(motiu);
                responseValidation.Children.Add(motiuSection);

                // The whole documents block, heading included, hides when ShowDocumentsValidacio is
                // false, independent of the two attachment flags inside it.
                var attachmentsSection = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = 15
                };
                attachmentsSection.SetBinding(VisualElement.IsVisibleProperty, nameof(TramitValidacioEntry.ShowDocumentsValidacio));
                attachmentsSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "DOCUMENTS ADJUNTS",
                    FontSize = 12
                });

                // Fixed empty-state text; it appears only through the HideAttachmentsValidacions
                // binding, so it never checks the item count itself.
                var document = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    Text = "No hi ha cap document adjunt"
                };
                document.SetBinding(VisualElement.IsVisibleProperty, nameof(TramitValidacioEntry.HideAttachmentsValidacions));
                attachmentsSection.Children.Add(document);

                // Visibility comes from ShowAttachmentsValidacions while the empty-state label
                // above uses HideAttachmentsValidacions, so the two flags must stay opposite or
                // both or neither will show. Each row opens the approver's document.
                var table = new RepeaterView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 10,
                    ItemTemplate = new DataTemplate(LoadDataTemplate)
                };
                // The source comes from each entry, so a step lists only its own approver's
                // documents, and the nested RepeaterView resubscribes if AttachmentsValidacions is
                // replaced.
                table.SetBinding(RepeaterView.ItemsSourceProperty, nameof(TramitValidacioEntry.AttachmentsValidacions));
                table.SetBinding(VisualElement.IsVisibleProperty, nameof(TramitValidacioEntry.ShowAttachmentsValidacions));
                attachmentsSection.Children.Add(table);
                responseValidation.Children.Add(attachmentsSection);

                // The card becomes the row view, and RepeaterView sets its BindingContext to the
                // entry that all the nameof bindings above resolve against.
                return responseValidation;
            });
        }

		/// <summary>
		/// Builds the row view for one approver document in the nested list: a 40-unit icon cell
		/// beside a star-width name cell, over a 1-unit separator row, 41 units tall in all.
		/// </summary>
		View LoadDataTemplate()
		{
			// Zero spacing keeps the row at exactly 40 + 1 units, so the separator touches the
			// content above it.
			Grid mainGrid = new Grid(){ RowSpacing = 0, ColumnSpacing = 0 };
			// The 40-unit first row holds the icon and file name. The 1-unit second row is the
			// separator.
			RowDefinition row1 = new RowDefinition() { Height = new GridLength(40, GridUnitType.Absolute) };
			RowDefinition row2 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute) };
			mainGrid.RowDefinitions.Add(row1);
			mainGrid.RowDefinitions.Add(row2);
			// One absolute column and one star column: the name takes all the width left after the
			// 40-unit icon.
			ColumnDefinition cdImage = new ColumnDefinition() { Width = new GridLength(40, GridUnitType.Absolute) };
			ColumnDefinition cdLabel = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

			mainGrid.ColumnDefinitions.Add(cdImage);
			mainGrid.ColumnDefinitions.Add(cdLabel);

			//GestureRecognizer
			var tapGestureRecognizer = new TapGestureRecognizer ();
			// Each row's binding context is its attachment item, so the command is looked up on
			// the page's view model through the page rather than on the item.
			tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, new Binding{ Source = Page, Path="BindingContext.DiplayAttachmentAprovadorConciliacioCommand" });
			// The path "." passes the row's own item, so the tapped attachment reaches the
			// command.
			tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding{ Path="." });

			// The recognizer sits on the whole grid, so a tap anywhere on the row opens the
			// attachment.
			mainGrid.GestureRecognizers.Add (tapGestureRecognizer);
			//IMAGE
			var image = new Image();
			image.Source="ic_document_gris.png";
			image.BackgroundColor = Color.White;
			image.Aspect = Aspect.AspectFit;
			Grid.SetColumn(image, 0);

			mainGrid.Children.Add(image);

			var label = new Label {
				BackgroundColor = Color.White,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				TextColor = Color.Black,
				Font = (Font)(new FontTypeConverter().ConvertFromInvariantString("Big")),
				YAlign = TextAlignment.Center
			};
			// FileName is resolved on the approver's attachment item, the row's BindingContext.
			label.SetBinding(Label.TextProperty, new Binding {Path="FileName" });

			ContentView conten = new ContentView(){ 
				Padding =  new Thickness(10,0,10,0),
				BackgroundColor = Color.White,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				Content = label
			}; 
			Grid.SetColumn(conten, 1);
			mainGrid.Children.Add(conten);

			// The colour is 0.8 grey on each channel. With no children, the 1-unit bottom padding
			// is what gives the line its height.
			var separaLine = new StackLayout(){ 
				BackgroundColor= new Color(.8,.8,.8,1),
				Padding = new Thickness( 0, 0, 0, 1 )
			};
			// The separator spans both columns so the grey line runs under the icon as well as the
			// text.
			Grid.SetColumnSpan(separaLine, 2);
			// Row 1 is the 1-unit absolute row defined above.
			Grid.SetRow(separaLine, 1);
			mainGrid.Children.Add(separaLine);
			// The grid is the whole row view; the nested RepeaterView adds its own tap recognizer
			// to it and sets its BindingContext.
			return mainGrid;

		}
    }
}
