/*
 * Builds a Xamarin.Forms password-recovery page entirely in code and connects every control to a
 * RecoverPasswordViewModel through bindings, so the view model drives which steps are shown and
 * enabled. The constructor first creates the control tree, then creates the view model and starts
 * loading the domain list into the picker, and only then assigns the view model as BindingContext.
 * Domain selection, back navigation, page tracking and the three step buttons are all forwarded to
 * commands on the view model. The form moves through three steps on one grid: domain and user,
 * then the PIN, then the new password, with a busy overlay drawn above them.
 */
using ZALLAFEN.Intranet.App.BL.Services;
using ZALLAFEN.Intranet.App.BL.ViewModel.RecoverPassword;
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL;
using Plugin.Messaging;
using ZALLAFEN.Intranet.App.Control;
using ZALLAFEN.Intranet.App.Data.Services;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class RecoverPasswordPage : ContentPage
    {
        /// <summary>
        /// Kept as a field because the constructor attaches its selection handler and
        /// InitFormValues fills its items after InitializeComponent has built it.
        /// </summary>
        private Picker DominiPicker;
        private Entry usernameEntry;
        private Entry pinEntry;
        private Entry newPassEntry;
        private Entry repeatPassEntry;
        private StackLayout overlay;


        /// <summary>
        /// Typed view of BindingContext: it is null until the constructor assigns the model, and
        /// the cast throws if BindingContext is ever set to a different type.
        /// </summary>
        RecoverPasswordViewModel RecoverPasswordViewModel
        {
            get { return (RecoverPasswordViewModel)BindingContext; }
        }

        /// <summary>
        /// Domain names returned by ListDominios, in the order they were added to the picker.
        /// </summary>
        string[] AppDomains { get; set; }

        public RecoverPasswordPage():
            this(false)
        {
           
        }

        /// <summary>
        /// InitializeComponent must run first, because InitFormValues and the handler below use
        /// DominiPicker, which is only created there.
        /// </summary>
        public RecoverPasswordPage(bool isEditable)
        {
            InitializeComponent();

            // The model is built before BindingContext is set, so the bindings created in
            // InitializeComponent only resolve once it is assigned at the end of the constructor.
            RecoverPasswordViewModel model = new RecoverPasswordViewModel("ZALLAFEN", isEditable);
            // The returned Task is not awaited, so the constructor goes on to attach the handler
            // and set BindingContext while ListDominios may still be running; the picker is filled
            // whenever that call completes.
            InitFormValues(model);
			// Forwards the selected item's text, not its index, to OnDomainSelectedCommand.
			DominiPicker.SelectedIndexChanged += (sender, args) => {
				Picker picker = sender as Picker;
				// A SelectedIndex of -1 means nothing is selected, for example while the item list
				// is empty, so there is no domain to send.
				if (picker.SelectedIndex != -1)
				{
					var selectedDomain = picker.Items[picker.SelectedIndex];
					var viewModel = RecoverPasswordViewModel;
					// BindingContext can still be null if the selection changes before the
					// constructor has assigned it, so the command is skipped in that case.
					if (viewModel != null)
					{
						viewModel.OnDomainSelectedCommand.Execute(selectedDomain);
					}
				}
			};
            BindingContext = model;
        }

        /// <summary>
        /// Appends the domains to any items the picker already has, then selects the first one;
        /// that change of SelectedIndex raises the SelectedIndexChanged handler, which passes the
        /// first domain to the view model.
        /// </summary>
        async Task InitFormValues(RecoverPasswordViewModel model)
        {
            AppDomains = await model.ListDominios();
            foreach(var domain in AppDomains)
            {
                DominiPicker.Items.Add(domain);
            }

            DominiPicker.SelectedIndex = 0;

        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page is not popped by the
        /// platform and leaving it is left entirely to OnBackCommand.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            RecoverPasswordViewModel.OnBackCommand.Execute(null);
            return true;

        }

        /// <summary>
        /// Runs each time the page becomes visible: it records the page view if a view model is
        /// bound, then asks AuthorizationService to check for a required app update and a token
        /// refresh, and calls the base implementation last.
        /// </summary>
        protected override void OnAppearing()
        {
            var viewModel = RecoverPasswordViewModel;
            if (viewModel != null)
            {   
                viewModel.OnTrackPageCommand.Execute(null);
            }
            AuthorizationService.Instance.CheckAppRequiredUpdateVersion();
            AuthorizationService.Instance.CheckAccessTokenUpdate();
            base.OnAppearing();
        }

        /// <summary>
        /// Builds the whole control tree in code: a one-column grid whose row numbers place each
        /// section, wrapped with a busy overlay in an AbsoluteLayout inside a ScrollView.
        /// </summary>
        private void InitializeComponent ()
        {
            Title = "RECUPERACIÓ DE CONTRASENYA";

            var grid = new Grid
            {
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(15, 10, 15, 10)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The array index is the row number used by the Grid.SetRow and CreateSection calls: 0
            // back link, 1 header, 2 explanation, 4 domain, 5 user, 6 send-PIN button, 8 PIN, 9
            // verify button, 11 rules, 13 and 14 password entries, 15 save button. Rows 3 and 12
            // have height 0 and rows 7 and 10 are fixed 10-unit gaps; no control is placed in any
            // of them.
            var rowHeights = new[]
            {
                GridLength.Auto,
                new GridLength(1, GridUnitType.Star),
                GridLength.Auto,
                new GridLength(0),
                new GridLength(1, GridUnitType.Star),
                new GridLength(1, GridUnitType.Star),
                new GridLength(1, GridUnitType.Star),
                new GridLength(10),
                new GridLength(2, GridUnitType.Star),
                new GridLength(1, GridUnitType.Star),
                new GridLength(10),
                GridLength.Auto,
                new GridLength(0),
                new GridLength(2, GridUnitType.Star),
                new GridLength(2, GridUnitType.Star),
                new GridLength(1, GridUnitType.Star)
            };
            foreach (var height in rowHeights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
            }

            // Back link
            var backLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(backLayout, 0);
            // The back link is only visible while the view model's IsOutside is true.
            backLayout.SetBinding(VisualElement.IsVisibleProperty, "IsOutside");
            // The layout, its image and its label each get their own recognizer from
            // CreateBackTap, so a tap on any of them runs OnBackCommand.
            backLayout.GestureRecognizers.Add(CreateBackTap());

            var backImage = new Image
            {
                Source = "ic_enrere_orange.png",
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(backImage, AbsoluteLayoutFlags.All);
            // Proportional bounds (0.5, 0.5, 1, 1) centre the image and stretch it over the whole
            // 30 by 30 AbsoluteLayout that holds it.
            AbsoluteLayout.SetLayoutBounds(backImage, new Rectangle(0.5, 0.5, 1, 1));
            backImage.GestureRecognizers.Add(CreateBackTap());
            backLayout.Children.Add(new AbsoluteLayout { HeightRequest = 30, WidthRequest = 30, Children = { backImage } });

            var backLabel = new Label
            {
                Text = "ENRERE",
                FontSize = 14,
                TextColor = Color.FromHex("#97D700"),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backLabel.GestureRecognizers.Add(CreateBackTap());
            backLayout.Children.Add(backLabel);
            grid.Children.Add(backLayout);

            // Header
            var headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 50 };
            Grid.SetRow(headerLayout, 1);
            var headerIcon = new AbsoluteLayout { HeightRequest = 50, WidthRequest = 50 };
            var circle = new ShapeView
            {
                BackgroundColor = Color.Transparent,
                Color = Color.FromHex("#AC92EC"),
                HeightRequest = 50,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // ShapeView is configured as a filled circle whose stroke has the same colour as its
            // fill, at the full 50 by 50 size of headerIcon.
            circle.SetValue(ShapeView.ShapeTypeProperty, ShapeType.Circle);
            circle.SetValue(ShapeView.StrokeColorProperty, Color.FromHex("#AC92EC"));
            circle.SetValue(ShapeView.CustomCornerRadiusProperty, 50d);
            AbsoluteLayout.SetLayoutFlags(circle, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(circle, new Rectangle(0.5, 0.5, 1, 1));
            headerIcon.Children.Add(circle);
            var headerImage = new Image
            {
                Source = "ic_changepasblanc.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(headerImage, AbsoluteLayoutFlags.All);
            // A proportional size of 0.6 draws the icon at 30 units square, centred on the 50-unit
            // circle underneath it.
            AbsoluteLayout.SetLayoutBounds(headerImage, new Rectangle(0.5, 0.5, 0.6, 0.6));
            headerIcon.Children.Add(headerImage);
            headerLayout.Children.Add(headerIcon);
            headerLayout.Children.Add(new Label
            {
                Text = "NOVA CONTRASENYA",
                FontSize = 16,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center
            });
            grid.Children.Add(headerLayout);

            // Explanation
            var infoLayout = CreateSection(2);
            infoLayout.Children.Add(new Label
            {
                Text = "La petició de nova contrasenya t'enviarà per correu electrònic i/o SMS un codi que hauràs d'introduir per tal de posar una nova contrasenya al teu usuari. Si no tens configurades les opcions de recuperació posa't en contacte trucant a qualsevol dels números interns: 90000 i 93 000 00 00.",
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent
            });
            grid.Children.Add(infoLayout);

            // Domain
            var domainLayout = CreateSection(4);
            domainLayout.Children.Add(CreateCaption("DOMINI"));
            DominiPicker = new Picker
            {
                Title = "Domini",
                BackgroundColor = Color.Transparent,
                StyleId = "DominiPicker"
            };
            // The picker and the read-only label added below have opposite visibility bindings,
            // AreUserPassEditable and AreUserPassNotEditable, so the view model's two flags decide
            // whether the domain can be chosen or is only displayed.
            DominiPicker.SetBinding(VisualElement.IsVisibleProperty, "AreUserPassEditable");
            domainLayout.Children.Add(DominiPicker);
            domainLayout.Children.Add(CreateValueLabel("Domain", "AreUserPassNotEditable"));
            var domainSeparator = CreateSeparator();
            domainSeparator.BackgroundColor = Color.FromHex("#AAB2BD");
            domainLayout.Children.Add(domainSeparator);
            grid.Children.Add(domainLayout);

            // User
            var userLayout = CreateSection(5);
            userLayout.Children.Add(CreateCaption("USUARI"));
            usernameEntry = new Entry
            {
                Placeholder = "Usuari",
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "usernameEntry"
            };
            // Same pattern as the domain: the entry edits UserName while the value label shows it
            // read-only, each governed by its own flag.
            usernameEntry.SetBinding(VisualElement.IsVisibleProperty, "AreUserPassEditable");
            usernameEntry.SetBinding(Entry.TextProperty, "UserName");
            userLayout.Children.Add(usernameEntry);
            userLayout.Children.Add(CreateValueLabel("UserName", "AreUserPassNotEditable"));
            var userSeparator = CreateSeparator();
            userSeparator.BackgroundColor = Color.FromHex("#AAB2BD");
            userLayout.Children.Add(userSeparator);
            grid.Children.Add(userLayout);

            // All three step buttons come from CreateActionButton; each binds its own visibility,
            // enabled state and colours but runs the same OnRecoverPasswordCommand.
            grid.Children.Add(CreateActionButton("ENVIAR PIN", 6, "ShowEnviarPin", "EnviarPinEnabled", "ColorButtonTitleEnviarPin", "ColorButtonEnviarPin"));

            // PIN
            var pinLayout = CreateSection(8);
            // The whole PIN section, including its caption and feedback label, is hidden until
            // ShowPin becomes true.
            pinLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowPin");
            pinLayout.Children.Add(CreateCaption("PIN"));
            pinEntry = new Entry
            {
                Placeholder = "PIN",
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = "pinEntry"
            };
            pinEntry.SetBinding(VisualElement.IsVisibleProperty, "IsPinEditable");
            pinEntry.SetBinding(Entry.TextProperty, "Pin");
            pinLayout.Children.Add(pinEntry);
            pinLayout.Children.Add(CreateValueLabel("Pin", "IsPinNotEditable"));
            var pinSeparator = CreateSeparator();
            // Unlike the fixed-colour domain and user separators, this line takes its colour from
            // PinColor, so the view model can colour it according to the PIN state.
            pinSeparator.SetBinding(VisualElement.BackgroundColorProperty, "PinColor");
            pinLayout.Children.Add(pinSeparator);
            pinLayout.Children.Add(CreateFeedbackLabel("FeedbackPin"));
            grid.Children.Add(pinLayout);

            grid.Children.Add(CreateActionButton("VERIFICAR PIN", 9, "ShowVerificarPin", "VerificarPinEnabled", "ColorButtonTitleVerificarPin", "ColorButtonVerificarPin"));

            // Password rules
            var rulesLayout = CreateSection(11);
            // The rules text and both password sections share the ShowNewPassword flag, so they
            // appear and disappear together.
            rulesLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowNewPassword");
            rulesLayout.Children.Add(new Label
            {
                Text = "La contrasenya ha de tenir una longitud mínima de 8 caràcters. Ha d’estar necessàriament composada per, al menys, 3 dels 4 grups següents de caràcters: Majúscules, minúscules, números i caràcters especials. No es pot repetir una mateixa paraula de pas més que cada 4 canvis.",
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent
            });
            grid.Children.Add(rulesLayout);

            // New password
            var newPassLayout = CreateSection(13);
            newPassLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowNewPassword");
            newPassLayout.Children.Add(CreateCaption("NOVA CONTRASENYA"));
            // The password entries have no visibility binding of their own, so they are shown
            // exactly when their parent section is.
            newPassEntry = CreatePasswordEntry("NewPassword", "newPassEntry");
            newPassLayout.Children.Add(newPassEntry);
            var newPassSeparator = CreateSeparator();
            newPassSeparator.SetBinding(VisualElement.BackgroundColorProperty, "PasswordColor");
            newPassLayout.Children.Add(newPassSeparator);
            newPassLayout.Children.Add(CreateFeedbackLabel("FeedbackNewPassword"));
            grid.Children.Add(newPassLayout);

            // Repeat password
            var repeatPassLayout = CreateSection(14);
            repeatPassLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowNewPassword");
            repeatPassLayout.Children.Add(CreateCaption("REPETIR CONTRASENYA"));
            repeatPassEntry = CreatePasswordEntry("RepeatPassword", "repeatPassEntry");
            repeatPassLayout.Children.Add(repeatPassEntry);
            var repeatPassSeparator = CreateSeparator();
            repeatPassSeparator.SetBinding(VisualElement.BackgroundColorProperty, "RepeatPasswordColor");
            repeatPassLayout.Children.Add(repeatPassSeparator);
            repeatPassLayout.Children.Add(CreateFeedbackLabel("FeedbackRepeatPassword"));
            grid.Children.Add(repeatPassLayout);

            grid.Children.Add(CreateActionButton("GUARDAR CONTRASENYA", 15, "ShowGuardarContrasenya", "GuardarContrasenyaEnabled", "ColorButtonTitleGuardarContrasenya", "ColorButtonGuardarContrasenya"));

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(15, 15, 15, 15),
                Children = { grid }
            };
            // Proportional bounds (0, 0, 1, 1) make the form fill the AbsoluteLayout that holds
            // it.
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            // Busy overlay
            overlay = new StackLayout
            {
                Opacity = 0.4,
                BackgroundColor = Color.Black,
                StyleId = "overlay"
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
            overlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var activityIndicator = new ActivityIndicator
            {
                Opacity = 1,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.White,
                IsRunning = true,
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutFlags(activityIndicator, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(activityIndicator, new Rectangle(1, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            overlay.Children.Add(activityIndicator);

            // The AbsoluteLayout lets the overlay and the form occupy the same area, and the
            // ScrollView around it allows the tall grid to scroll on small screens.
            var pageLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Children = { mainLayout, overlay }
            };

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                Content = pageLayout
            };

            Content = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.Transparent,
                Children = { scrollView }
            };
        }

        /// <summary>
        /// Returns a new recognizer on every call so each view gets its own instance; a single tap
        /// runs the view model's OnBackCommand.
        /// </summary>
        private static TapGestureRecognizer CreateBackTap ()
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "OnBackCommand");
            return tap;
        }

        /// <summary>
        /// Creates an empty vertical section already placed in the given grid row; the caller still
        /// has to add it to grid.Children.
        /// </summary>
        private static StackLayout CreateSection (int row)
        {
            var section = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(section, row);
            return section;
        }

        private static Label CreateCaption (string text)
        {
            return new Label
            {
                Text = text,
                FontSize = 14,
                TextColor = Color.FromHex("#82858A"),
                BackgroundColor = Color.Transparent
            };
        }

        /// <summary>
        /// Read-only counterpart of an editable control: its text follows textPath, and it is
        /// visible only while visiblePath is true.
        /// </summary>
        private static Label CreateValueLabel (string textPath, string visiblePath)
        {
            var label = new Label
            {
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            label.SetBinding(Label.TextProperty, textPath);
            label.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return label;
        }

        /// <summary>
        /// An empty layout with only a 1-unit bottom padding, so it shows as a thin horizontal line
        /// whose colour is its BackgroundColor, which callers set directly or bind.
        /// </summary>
        private static StackLayout CreateSeparator ()
        {
            return new StackLayout { Padding = new Thickness(0, 0, 0, 1) };
        }

        /// <summary>
        /// Small red right-aligned text bound to a feedback property; it has no visibility binding,
        /// so it takes up space even while its text is empty.
        /// </summary>
        private static Label CreateFeedbackLabel (string textPath)
        {
            var label = new Label
            {
                FontSize = 11,
                TextColor = Color.Red,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// IsPassword masks the typed characters, and the two-way Text binding is what passes the
        /// value to the view model at textPath.
        /// </summary>
        private static Entry CreatePasswordEntry (string textPath, string styleId)
        {
            var entry = new Entry
            {
                IsVisible = true,
                IsPassword = true,
                Placeholder = "Contrasenya",
                FontSize = 14,
                TextColor = Color.Black,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleId = styleId
            };
            entry.SetBinding(Entry.TextProperty, textPath);
            return entry;
        }

        /// <summary>
        /// No CommandParameter is set, so OnRecoverPasswordCommand receives the same input
        /// whichever of the three buttons is pressed. The caller supplies the grid row, and the
        /// button is returned for the caller to add to the grid.
        /// </summary>
        private static Button CreateActionButton (string text, int row, string visiblePath, string enabledPath, string textColorPath, string backgroundPath)
        {
            var button = new Button
            {
                Text = text,
                FontSize = 14,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(button, row);
            button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            // IsEnabled is bound separately from IsVisible, so a step's button can be shown but
            // disabled while its input is incomplete.
            button.SetBinding(VisualElement.IsEnabledProperty, enabledPath);
            button.SetBinding(Button.CommandProperty, "OnRecoverPasswordCommand");
            button.SetBinding(Button.TextColorProperty, textColorPath);
            button.SetBinding(VisualElement.BackgroundColorProperty, backgroundPath);
            return button;
        }

    }

}
