using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
	public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel>
	{
		public TramitConciliacioDetailPage()
		{
		}

		View LoadDataTemplate()
		{
			Grid mainGrid = new Grid(){ RowSpacing = 0, ColumnSpacing = 0 };
			// The 40-unit first row holds the icon and file name. The 1-unit second row is the
			// separator.
			RowDefinition row1 = new RowDefinition() { Height = new GridLength(40, GridUnitType.Absolute) };
			RowDefinition row2 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Absolute) };
			mainGrid.RowDefinitions.Add(row1);
			mainGrid.RowDefinitions.Add(row2);
			ColumnDefinition cdImage = new ColumnDefinition() { Width = new GridLength(40, GridUnitType.Absolute) };
			ColumnDefinition cdLabel = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };

			mainGrid.ColumnDefinitions.Add(cdImage);
			mainGrid.ColumnDefinitions.Add(cdLabel);

			//GestureRecognizer
			var tapGestureRecognizer = new TapGestureRecognizer ();
			// Each row's binding context is its attachment item, so the command is looked up on
			// the page's view model through the page rather than on the item.
			tapGestureRecognizer.SetBinding (TapGestureRecognizer.CommandProperty, new Binding{ Source = Page, Path="BindingContext.DiplayAttachmentCommand" });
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
				YAlign = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
			};
			label.SetBinding(Label.TextProperty, new Binding {Path="FileName" });

			ContentView conten = new ContentView(){ 
				Padding =  new Thickness(10,0,10,0),
				BackgroundColor = Color.White,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				Content = label
			}; 
			Grid.SetColumn(conten, 1);
			mainGrid.Children.Add(conten);

			var separaLine = new StackLayout(){ 
				BackgroundColor= new Color(.8,.8,.8,1),
				Padding = new Thickness( 0, 0, 0, 1 )
			};
			// The separator spans both columns so the grey line runs under the icon as well as the
			// text.
			Grid.SetColumnSpan(separaLine, 2);
			Grid.SetRow(separaLine, 1);
			mainGrid.Children.Add(separaLine);
			return mainGrid;

		}
	}
}
