/*
 * Code-behind for a XAML page whose AnularPracticaViewModel is created from the
 * SeguimentPractiquesFilter passed to its constructor.
 */
using ZALLAFEN.Intranet.App.BL;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnularPracticaPage : BaseContentPage<AnularPracticaViewModel>
    {
        /// <summary>
        /// The view model is built and handed to the base class before InitializeComponent loads
        /// the XAML.
        /// </summary>
        public AnularPracticaPage(SeguimentPractiquesFilter filter) :base(new AnularPracticaViewModel(filter))
        {
            InitializeComponent();
        }
    }
}
