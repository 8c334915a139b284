using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Control;
using ZALLAFEN.Intranet.App.Utils;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages
{
    public partial class TramitConciliacioDetailPage : TramitDetailBaseContentPage<TramitConciliacioDetailViewModel>
    {
        /// <summary>
        /// Built anew each time the property is read, so the base page should read it once; each
        /// read returns new controls with new bindings.
        /// </summary>
        protected override View DetailBlock => new StackLayout
        {
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.FillAndExpand,
            BackgroundColor = Color.White,
            Padding = 15
        }.Apply(responseValidation =>
        {
            // Static heading with no binding; it reads the same for every request.
            responseValidation.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 15
            }.Apply(requestSection =>
            {
                requestSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    HorizontalOptions = LayoutOptions.Center,
                    Text = "PETICIÓ D'APROVACIÓ",
                    FontSize = 15.FromFontConverter().ToDouble()
                });
            }));

            responseValidation.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 15
            }.Apply(areaSection =>
            {
                areaSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "ÀREA",
                    FontSize = 12.FromFontConverter().ToDouble()
                });

                // Text comes from AreaName on the view model via the page BindingContext.
                areaSection.Children.Add(new Label
                {
                    FontAttributes = FontAttributes.Bold
                }.Apply(area => area.SetBinding(Label.TextProperty, nameof(this.BindingContext.AreaName).Binding())));
            }));

            responseValidation.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 15
            }.Apply(statusSection =>
            {
                statusSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "ESTAT",
                    FontSize = 12.FromFontConverter().ToDouble()
                });

                // Colour and text are bound separately; EstatColorValidacio must yield a value the
                // binding can apply as a Color, and the two should change together so the colour
                // matches the status.
                statusSection.Children.Add(new Label
                {
                    FontAttributes = FontAttributes.Bold
                }.Apply(status => status.SetBinding(Label.TextColorProperty, nameof(this.BindingContext.EstatColorValidacio).Binding()))
                .Apply(status => status.SetBinding(Label.TextProperty, nameof(this.BindingContext.EstatTramit).Binding())));
            }));

            // The reason block is bound to ShowMotiuValidacio, so an empty reason still shows its
            // heading unless the view model clears that flag.
            responseValidation.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 15
            }.Apply(motifSection => motifSection.SetBinding(VisualElement.IsVisibleProperty, nameof(this.BindingContext.ShowMotiuValidacio).Binding())).Apply(motiuSection =>
            {
                motiuSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "MOTIU",
                    FontSize = 12.FromFontConverter().ToDouble()
                });

                motiuSection.Children.Add(new Label
                {
                    FontAttributes = FontAttributes.Bold
                }.Apply(motiu => motiu.SetBinding(Label.TextProperty, nameof(this.BindingContext.MotiuValidacio).Binding())));
            }));

            // The whole documents block, heading included, hides when ShowDocumentsValidacio is
            // false, independent of the two attachment flags inside it.
            responseValidation.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Padding = 15
            }.Apply(motifSection => motifSection.SetBinding(VisualElement.IsVisibleProperty, nameof(this.BindingContext.ShowDocumentsValidacio).Binding())).Apply(attachmentsSection =>
            {
                attachmentsSection.Children.Add(new Label
                {
                    TextColor = Color.FromHex("#82858A"),
                    Text = "DOCUMENTS ADJUNTS",
                    FontSize = 12.FromFontConverter().ToDouble()
                });

                // Fixed empty-state text; it appears only through the HideAttachmentsValidacions
                // binding, so it never checks the item count itself.
                attachmentsSection.Children.Add(new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    Text = "No hi ha cap document adjunt"
                }.Apply(document => document.SetBinding(VisualElement.IsVisibleProperty, nameof(this.BindingContext.HideAttachmentsValidacions).Binding())));

                // Visibility comes from ShowAttachmentsValidacions while the empty-state label
                // above uses HideAttachmentsValidacions, so the two flags must stay opposite or
                // both or neither will show.
                attachmentsSection.Children.Add(new RepeaterView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                }.Apply(document => document.SetBinding(RepeaterView.ItemsSourceProperty, nameof(this.BindingContext.AttachmentsValidacions).Binding())).Apply(document => document.SetBinding(VisualElement.IsVisibleProperty, nameof(this.BindingContext.ShowAttachmentsValidacions).Binding())).Apply(document => document.Spacing = 10).Apply(table =>
                {
                    // The template builds a fresh row per item; row labels bind against the
                    // attachment item, not the page view model, so they use AttachmentValidacions
                    // member names.
                    table.ItemTemplate = new DataTemplate(() => new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal
                    }
                    .Apply(main => main.Padding = 10)
                    .Apply((main) => main.Children.Add(new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                    }
                    .Apply(middle =>
                    {
                        middle.HorizontalOptions = LayoutOptions.FillAndExpand;
                    })
                    .Tap(() =>
                    {
                        // The tap handler reads the repeater's Tag, not this row's data, so the
                        // index passed depends on whatever last set Tag on the repeater; an unset
                        // Tag makes the unboxing cast throw.
                        AttachmentClick((int)table.Tag);
                    })
                    .Apply(middle =>
                    {
                        middle.Padding = 10;
                        middle.Children.Add(new Label
                        {
                            TextColor = "grisTitolsBaseJustificant".FromColorResources(),
                            FontSize = 14.FromFontConverter().ToDouble(),
                            FontAttributes = FontAttributes.Bold
                        }.Apply(name => name.SetBinding(Label.TextProperty, nameof(AttachmentValidacions.NomFitxer).Binding())));
                        // The "Modificat el: {0}" format wraps the already formatted
                        // DataModificacioString, so date formatting stays in the item.
                        middle.Children.Add(new Label
                        {
                            TextColor = "taronjaDestacat".FromColorResources(),
                            FontSize = 12.FromFontConverter().ToDouble()
                        }.Apply(modified => modified.SetBinding(Label.TextProperty, nameof(AttachmentValidacions.DataModificacioString).Binding(stringFormat: "Modificat el: {0}"))));
                    }))));
                }));
            }));
        });
    }
}
