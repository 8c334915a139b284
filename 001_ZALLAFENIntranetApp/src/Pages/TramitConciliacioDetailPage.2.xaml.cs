using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;


namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel>
    {
        /// <summary>
        /// Builds one row per attachment, a 60-unit square icon column beside a star-width file
        /// name column.
        /// </summary>
        private DataTemplate CreateAttachmentItemTemplate()
        {
            // The factory runs once per row, so each row gets its own grid and gesture recognizer.
            return new DataTemplate(() =>
            {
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
                grid.GestureRecognizers.Add(tapGesture);

                var documentImage = new Image
                {
                    Source = "ic_document_gris.png",
                    BackgroundColor = Color.White,
                    Aspect = Aspect.AspectFit
                };
                Grid.SetColumn(documentImage, 0);
                grid.Children.Add(documentImage);

                var fileNameLabel = new Label
                {
                    TextColor = Color.Black,
                    Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Big"),
                    YAlign = TextAlignment.Center
                };
                fileNameLabel.SetBinding(Label.TextProperty, "FileName");

                var fileNameContainer = new ContentView
                {
                    Padding = new Thickness(10, 0, 10, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = fileNameLabel
                };
                Grid.SetColumn(fileNameContainer, 1);
                grid.Children.Add(fileNameContainer);

                return grid;
            });
        }
    }
}
