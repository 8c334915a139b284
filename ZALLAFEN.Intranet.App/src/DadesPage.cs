/*
 * Builds in code a scrollable page of coloured sections, each holding caption/value rows whose
 * values are bound by property path (Nom, DNI, Email, BancIban and so on), plus a repeating list
 * bound to Familiars. The constructor gives the base page a view model built for the requested
 * TipusDadesViewModel, builds the layout, then adds a toolbar button that runs ReloadCommand. A
 * dimmed overlay with a spinner covers the scroll view whenever IsBusy is true. CreateSection and
 * CreateField are static builders reused by every section, and LoadDataTemplate supplies the
 * per-item layout for the familiars list.
 */
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Control;
using System;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public partial class DadesPage : BaseContentPage<DadesViewModel>
    {
        /// <summary>
        /// With no argument the page uses TipusDadesViewModel.Dades.
        /// </summary>
        public DadesPage() : this(TipusDadesViewModel.Dades)
        {
        }

        /// <summary>
        /// The base constructor receives the view model before InitializeComponent runs.
        /// </summary>
        public DadesPage(TipusDadesViewModel tipus) : base(new DadesViewModel(tipus))
        {
            InitializeComponent();
            // The toolbar item uses Default order with priority 0, and a tap runs ReloadCommand
            // with a null parameter.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", () =>
            {
                this.ViewModel.ReloadCommand.Execute(null);
            }, ToolbarItemOrder.Default, 0));
        }

        /// <summary>
        /// Forwards the click to OnLoadFormacioCommand with a null parameter.
        /// </summary>
        protected void OnFormacioLoadButtonClicked(object sender, EventArgs args)
        {
            this.ViewModel.OnLoadFormacioCommand.Execute(null);
        }

        /// <summary>
        /// Both fields are assigned only inside InitializeComponent and stay null until it runs.
        /// </summary>
        RepeaterView FamiliarsRepeaterView;
        StackLayout overlay;

        /// <summary>
        /// The sections stack vertically inside a ScrollView. The scroll view and the overlay both
        /// get proportional bounds (0, 0, 1, 1), so each fills the AbsoluteLayout, and the overlay
        /// is added second so it draws on top.
        /// </summary>
        private void InitializeComponent() {
            Title = "LES MEVES DADES";

            var content = new StackLayout {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 15, 15, 15),
                BackgroundColor = Color.Transparent
            };

            var personals = CreateSection("DADES PERSONALS", Color.FromHex("#AC92EC"), "ic_mevesdades_personals.png");
            var personalFields = new StackLayout { Orientation = StackOrientation.Vertical };
            personalFields.Children.Add(CreateField("NOM", "Nom"));
            personalFields.Children.Add(CreateField("DNI (NIF)", "DNI"));
            personalFields.Children.Add(CreateField("DATA DE NAIXEMENT", "DataNaixement"));
            personalFields.Children.Add(CreateField("LLOC DE NAIXEMENT", "LlocNaixement"));
            personalFields.Children.Add(CreateField("ESTAT CIVIL", "EstatCivil"));
            personals.Children.Add(personalFields);
            content.Children.Add(personals);

            var contacte = CreateSection("DADES DE CONTACTE", Color.FromHex("#37BC9B"), "ic_mevesdades_contacte.png");
            contacte.Children.Add(CreateField("CORREU ELECTRÒNIC", "Email"));
            content.Children.Add(contacte);

            var familiars = CreateSection("FAMILIARS", Color.FromHex("#D770AD"), "ic_mevesdades_familia.png");
            FamiliarsRepeaterView = new RepeaterView { Spacing = 10d };
            FamiliarsRepeaterView.SetBinding(RepeaterView.ItemsSourceProperty, "Familiars");
            FamiliarsRepeaterView.SetValue(RepeaterView.ItemTemplateProperty, LoadDataTemplate());
            familiars.Children.Add(FamiliarsRepeaterView);
            content.Children.Add(familiars);

            var domicili = CreateSection("DOMICILI", Color.FromHex("#ED5565"), "ic_mevesdades_domicili.png");
            domicili.Children.Add(CreateField("DOMICILI", "Domicili"));
            content.Children.Add(domicili);

            var correspondencia = CreateSection("DOMICILI CORRESPONDÈNCIA", Color.FromHex("#ED5565"), "ic_mevesdades_domicili.png");
            correspondencia.Children.Add(CreateField("DOMICILI", "DomiciliCorrespondencia"));
            content.Children.Add(correspondencia);

            var bancari = CreateSection("DADES BANCÀRIES", Color.FromHex("#8CC152"), "ic_mevesdades_bancari.png");
            bancari.Children.Add(CreateField("NOM DEL BANC", "BancNom"));
            bancari.Children.Add(CreateField("IBAN", "BancIban"));
            content.Children.Add(bancari);

            var scroll = new ScrollView {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Content = content
            };
            AbsoluteLayout.SetLayoutBounds(scroll, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(scroll, AbsoluteLayoutFlags.All);

            overlay = new StackLayout {
                Opacity = 0.4,
                BackgroundColor = Color.Black
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            overlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var indicator = new ActivityIndicator {
                Opacity = 1d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.White,
                IsRunning = true,
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(1d, 1d, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            overlay.Children.Add(indicator);

            var absolute = new AbsoluteLayout { BackgroundColor = Color.Transparent };
            absolute.Children.Add(scroll);
            absolute.Children.Add(overlay);

            var root = new StackLayout {
                Spacing = 0d,
                BackgroundColor = Color.Transparent
            };
            root.Children.Add(absolute);

            Content = root;
        }

        /// <summary>
        /// Returns a padded white stack whose first child is a header row with an icon and a bold
        /// title, and callers append their fields after that header.
        /// </summary>
        private static StackLayout CreateSection(string title, Color color, string icon) {
            var section = new StackLayout {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10, 15, 10)
            };

            var header = new StackLayout { Orientation = StackOrientation.Horizontal };

            var iconLayout = new AbsoluteLayout {
                HeightRequest = 50d,
                WidthRequest = 50d
            };

            var circle = new ShapeView {
                BackgroundColor = Color.Transparent,
                HeightRequest = 50d,
                WidthRequest = 50d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The same colour feeds both the stroke and the fill, which gives a solid disc.
            circle.SetValue(ShapeView.ShapeTypeProperty, ShapeType.Circle);
            circle.SetValue(ShapeView.StrokeColorProperty, color);
            circle.SetValue(BoxView.ColorProperty, color);
            circle.SetValue(ShapeView.CustomCornerRadiusProperty, 50d);
            AbsoluteLayout.SetLayoutFlags(circle, AbsoluteLayoutFlags.All);
            // Proportional bounds centre the circle and size it to the full 50 by 50 icon area.
            AbsoluteLayout.SetLayoutBounds(circle, new Rectangle(0.5, 0.5, 1d, 1d));
            iconLayout.Children.Add(circle);

            var image = new Image {
                Source = ImageSource.FromFile(icon),
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
            // At 0.4 of a 50 by 50 area the icon is 20 by 20, centred on the disc.
            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, 0.5, 0.4, 0.4));
            iconLayout.Children.Add(image);

            header.Children.Add(iconLayout);
            header.Children.Add(new Label {
                Text = title,
                FontSize = 16d,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            });

            section.Children.Add(header);
            return section;
        }

        /// <summary>
        /// Builds three rows: a grey caption, a value label bound to the path, and a one-unit grey
        /// divider.
        /// </summary>
        private static StackLayout CreateField(string caption, string path) {
            var field = new StackLayout {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent
            };

            field.Children.Add(new Label {
                Text = caption,
                FontSize = 14d,
                TextColor = Color.FromHex("#82858A"),
                BackgroundColor = Color.Transparent
            });

            var value = new Label {
                FontSize = 14d,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent
            };
            // The path resolves against the binding context the field inherits from the page.
            value.SetBinding(Label.TextProperty, path);
            field.Children.Add(value);

            // The empty stack with bottom padding 1 and a grey background draws as a thin
            // horizontal line.
            field.Children.Add(new StackLayout {
                Padding = new Thickness(0, 0, 0, 1),
                BackgroundColor = Color.FromHex("#AAB2BD")
            });

            return field;
        }

        /// <summary>
        /// The factory runs once for each item, and every item is expected to expose Parentiu and
        /// Nom.
        /// </summary>
        DataTemplate LoadDataTemplate() =>
            new DataTemplate(() =>
            {
                Label parentiuLabel = new Label {
                    FontSize=14,
                    TextColor= Color.FromHex("#82858A"),
                    BackgroundColor = Color.Transparent
                    };
                parentiuLabel.SetBinding(Label.TextProperty, "Parentiu");

                Label nomLabel = new Label{
                    FontSize=14,
                    TextColor= Color.Black,
                    BackgroundColor = Color.Transparent};
                nomLabel.SetBinding(Label.TextProperty, "Nom");

                StackLayout card = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    BackgroundColor = Color.Transparent,
                    Children = {
                            parentiuLabel,
                            
                            nomLabel,

                            //Linea
                            new StackLayout
                            {
                                Padding = new Thickness(0, 0, 0, 1),
                                BackgroundColor= Color.FromHex("#AAB2BD")
                            }

                    }
                };
                


                // Each card mirrors CreateField's look: a grey relationship caption, a black name
                // and the same divider line.
                return card;
            });
    }
}
