using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.BL.Common;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Utility;

namespace ZALLAFEN.Intranet.App.Pages
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TramitConciliacioFormPage : TramitFormBaseContentPage<TramitConciliacioFormViewModel>
	{		
		public TramitConciliacioFormPage ()
		{
			InitializeComponent ();

			// The item templates below bind to Page as their source, so InitView must run after
			// InitializeComponent has created the named views and before the templates are
			// assigned.
			InitView (Page);

			// Row template for the general attachments list: a 60-unit icon column, a star-sized
			// name column and a 60-unit remove column, plus a 1-unit bottom row for the separator.
			// A fresh set of views is built on every call, so no view instance is shared between
			// cells.
			AttachmentsListView.ItemTemplate = new DataTemplate(() =>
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
				Grid.SetRow(stackLayoutInferior, 1);
				grid.Children.Add(stackLayoutInferior);

				return new ViewCell { View = grid };
			});

			// Same row layout as the general list, applied to the medical attachments. It binds
			// the same RemoveAttachmentCommand, so the command must handle items from either list.
			// Any layout change has to be made in both templates.
			AttachmentsMedicListView.ItemTemplate = new DataTemplate(() =>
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
				var label = new Label() { TextColor = Color.Black, Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Big"), YAlign = TextAlignment.Center};
				label.SetBinding (Label.TextProperty, new Binding ("FileName"));
				contentViewNomDocument.Content = label;
				grid.Children.Add(contentViewNomDocument);

				//Boto per eliminar document
				absoluteLayoutDestroyDocument.VerticalOptions = LayoutOptions.FillAndExpand;
				absoluteLayoutDestroyDocument.HorizontalOptions = LayoutOptions.FillAndExpand;
				absoluteLayoutDestroyDocument.BackgroundColor = Color.Transparent;
				Grid.SetColumn(absoluteLayoutDestroyDocument, 2);

				buttonDestroyDocument.BorderRadius = 0;
				buttonDestroyDocument.SetBinding (Button.CommandProperty, new Binding("BindingContext.RemoveAttachmentCommand", source: Page));
				buttonDestroyDocument.SetBinding (Button.CommandParameterProperty, new Binding ("."));
				buttonDestroyDocument.SetValue (AbsoluteLayout.LayoutBoundsProperty, new Rectangle (0d, 0d, 1d, 1d));
				buttonDestroyDocument.SetValue (AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
				buttonDestroyDocument.BackgroundColor = Color.FromRgba (183, 191, 200, 255);
				absoluteLayoutDestroyDocument.Children.Add (buttonDestroyDocument);

				var imageEsborrar = new Image () {Source = "ic_estat_rebutjat_esborrar.png", Aspect=Aspect.AspectFit };
				imageEsborrar.SetValue (AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.All);
				imageEsborrar.SetValue (AbsoluteLayout.LayoutBoundsProperty, new Rectangle (0.5d, 0.5d, .6d, .6d));
				imageEsborrar.BackgroundColor=Color.Transparent;

				absoluteLayoutDestroyDocument.Children.Add (imageEsborrar);

				grid.Children.Add(absoluteLayoutDestroyDocument);


				//Linea inferior
				stackLayoutInferior.Padding = new Thickness (0, 0, 0, 1);
				stackLayoutInferior.BackgroundColor = Color.Transparent;
				Grid.SetColumnSpan(stackLayoutInferior, 2);
				Grid.SetRow(stackLayoutInferior, 1);
				grid.Children.Add(stackLayoutInferior);

				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// This form has no date-picker field tied to the description editor, so it always returns
		/// false whatever editor is passed in.
		/// </summary>
		public override bool HasDatePicker(Editor tDescription)
		{
			return false;
		}
	}
}
