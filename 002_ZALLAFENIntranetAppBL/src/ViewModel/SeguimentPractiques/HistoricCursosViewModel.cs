using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// The finished courses of the user, as instructor or as trainee; tapping one opens its
    /// practices.
    /// </summary>
    public class HistoricCursosViewModel : ContentPageViewModel
    {
        private ObservableCollection<HistoricCursosItemViewModel> Cursos_;
        public ObservableCollection<HistoricCursosItemViewModel> Cursos
        {
            get { return Cursos_; }
            set
            {
                if (Cursos_ != value)
                {
                    Cursos_ = value;
                    NotifyPropertyChanged("Cursos");
                }
            }
        }

        public Command LoadCommand { get; set; }
        public Command CursoSelectedCommand { get; set; }

        public HistoricCursosViewModel()
        {
            LoadCommand = new Command(Load);
            CursoSelectedCommand = new Command(CursoSelected);

            // The list loads as the page is built; the toolbar reloads it.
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
                var cursos = await ManagerFactory.SeguimentPractiquesManager.GetCursHistList(string.Empty);
                Cursos = new ObservableCollection<HistoricCursosItemViewModel>(cursos.Select(curs => new HistoricCursosItemViewModel(curs)));
            }, Messages.ERROR_RECUPERAR_DADES, "Pràctica");
        }

        private void CursoSelected(object obj)
        {
            var curs = (HistoricCursosItemViewModel)obj;
            ServiceFactory.NavigationService.NavigateToPage(Constants.Practiques, Constants.Cursos, new SeguimentPractiquesFilter() { CursId = curs.Id });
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

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
