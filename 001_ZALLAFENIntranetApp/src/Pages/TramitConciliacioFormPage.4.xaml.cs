using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ImageCircle.Forms.Plugin.Abstractions;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ZALLAFEN.Intranet.App.BL.ViewModel.TramitConciliacioFormViewModel;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioFormPage : TramitFormBaseContentPage<TramitConciliacioFormViewModel>
    {
        /// <summary>
        /// Builds each attachment row: a 60-unit icon column, a star-width file name column and a
        /// 60-unit remove column, above a 1-unit separator row.
        /// </summary>
        private DataTemplate CreateAttachmentDocumentTemplate()
        {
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

                return new ViewCell { View = row };
            });
        }
    }
}
