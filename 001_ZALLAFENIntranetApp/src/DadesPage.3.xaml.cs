using ZALLAFEN.Intranet.App.BL.ViewModel;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App
{
    public partial class DadesPage : BaseContentPage<DadesViewModel>
    {       

        public DadesPage()
        {
            InitializeComponent();	
        }


        /// <summary>
        /// Each call builds a fresh template, and the factory runs once per displayed item, so
        /// every row gets its own labels and separator. The bindings resolve against the item's own
        /// Parentiu and Nom properties.
        /// </summary>
        DataTemplate LoadDataTemplate() =>
            new DataTemplate(() =>
            {
                // Relationship in grey above the name.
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
                


                return card;
            });
    }
}
