/*
 * Shows the practices of one course and turns a tap on one into navigation to the right page. The
 * constructor keeps the filter, whose CursId picks the list the manager returns, and starts the
 * load at once through LoadCommand. The async void command wrapper awaits the Task version, so Run
 * sees any failure and can report it with the data-retrieval message. PracticaSelected builds a
 * new filter with both the course and the tapped practice id, and picks the page from the item's
 * role and state. It always names this list as the page to come back to.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// The practices of one course. A tap opens the page for what the user can do next: the
    /// instructor validates a done practice, the trainee evaluates a planned one, and any other
    /// practice opens its detail.
    /// </summary>
    public class PractiquesViewModel : ContentPageViewModel
    {
        /// <summary>
        /// Gives CursId to both the load and each selection, and is passed unchanged to the
        /// new-practice page.
        /// </summary>
        SeguimentPractiquesFilter Filter { get; set; }

        private ObservableCollection<PractiquesItemViewModel> Practiques_;
        public ObservableCollection<PractiquesItemViewModel> Practiques
        {
            get { return Practiques_; }
            set
            {
                if (Practiques_ != value)
                {
                    Practiques_ = value;
                    NotifyPropertyChanged("Practiques");
                }
            }
        }

        public Command LoadCommand { get; set; }
        public Command PracticaSelectedCommand { get; set; }
        public Command NovaPracticaCommand { get; set; }

        public PractiquesViewModel(SeguimentPractiquesFilter filter)
        {
            Filter = filter;

            LoadCommand = new Command(Load);
            PracticaSelectedCommand = new Command(PracticaSelected);
            NovaPracticaCommand = new Command(() => ServiceFactory.NavigationService.NavigateToPage(Constants.NovaPractica, Constants.Practiques, Filter));

            // Practiques stays null until the manager call completes, so the page can read null
            // before the first list arrives.
            LoadCommand.Execute(null);
        }

        private async void Load(object obj)
        {
            await Load();
        }

        private async Task Load()
        {
            await Run(async () =>
            {
                var practiques = await ManagerFactory.SeguimentPractiquesManager.GetPracticaList(Filter.CursId);
                // The whole collection is replaced rather than filled, and that replacement is
                // what raises the change notice the page binds to.
                Practiques = new ObservableCollection<PractiquesItemViewModel>(practiques.Select(practica => new PractiquesItemViewModel(practica)));
            }, Messages.ERROR_RECUPERAR_DADES, "Pràctica");
        }

        private void PracticaSelected(object obj)
        {
            var practica = (PractiquesItemViewModel)obj;
            var filter = new SeguimentPractiquesFilter() { CursId = Filter.CursId, PractidaId = practica.Id };

            string option = Constants.DetallPractica;
            // Example: an instructor tapping a Realitzada practice goes to validation, and a
            // trainee tapping a Pendent one goes to evaluation. An instructor on a Pendent
            // practice, or anyone on another state, keeps the detail page.
            if (practica.SocInstructor && practica.Estat == EstatPractica.Realitzada)
            {
                option = Constants.ValidaPractica;
            }
            else if (!practica.SocInstructor && practica.Estat == EstatPractica.Pendent)
            {
                option = Constants.EvaluaPractica;
            }
            ServiceFactory.NavigationService.NavigateToPage(option, Constants.Practiques, filter);
        }

        protected override void OnAppearing(object obj)
        {
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        /// <summary>
        /// The course list is a menu page, so back returns to it as a main page.
        /// </summary>
        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Cursos);
        }
    }
}
