using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages {
	public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel> {
		private DataTemplate CreateAttachmentTemplate ()
		{
			return new DataTemplate (() => {
				var grid = new Grid {
					RowSpacing = 0.0,
					ColumnSpacing = 0.0
				};
				// Each row is 61 units tall: 60 for content plus a 1-unit separator row.
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (60) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

				var tap = new TapGestureRecognizer ();
				// The source is the page, not the row: inside the template the binding context is
				// the attachment item, so the command must be looked up on the page's own
				// BindingContext (the view model). The path must match the view model property
				// name exactly, as a wrong name only fails silently.
				tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.DiplayAttachmentCommand", source: this));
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
				fileName.SetBinding (Label.TextProperty, new Binding ("FileName"));

				var content = new ContentView {
					Padding = new Thickness (10.0, 0.0, 10.0, 0.0),
					BackgroundColor = Color.White,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Content = fileName
				};
				Grid.SetColumn (content, 1);
				grid.Children.Add (content);

				var separator = new StackLayout {
					Padding = new Thickness (0.0, 0.0, 0.0, 1.0),
					BackgroundColor = new Color (0.800000011920929, 0.800000011920929, 0.800000011920929, 1.0)
				};
				// Spanning both columns makes the separator run under the icon as well.
				Grid.SetColumnSpan (separator, 2);
				Grid.SetRow (separator, 1);
				grid.Children.Add (separator);

				return grid;
			});
		}
	}
}
