/*
 * Shared base for course lists: a derived class supplies GetCursos to fetch the courses and CursId
 * to read an id from one. LoadCommand fills Cursos inside Run, with the data-read error message,
 * and CursoSelectedCommand opens the practices page with a SeguimentPractiquesFilter holding the
 * tapped course's id. Cursos stays null until the first load finishes.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// Base of the course lists of the user, as instructor or as trainee; tapping one opens its
    /// practices.
    /// </summary>
    public abstract class CursosListViewModel<T> : ContentPageViewModel
    {
        private ObservableCollection<T> Cursos_;
        public ObservableCollection<T> Cursos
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

        protected CursosListViewModel()
        {
            LoadCommand = new Command(Load);
            CursoSelectedCommand = new Command(CursoSelected);

            // The list loads as the page is built; the toolbar reloads it.
            LoadCommand.Execute(null);
        }

        protected abstract Task<IEnumerable<T>> GetCursos();

        protected abstract Guid CursId(T curs);

        private async void Load(object obj)
        {
            await Run(async () =>
            {
                // Each load replaces the whole collection, so the setter raises one notice for the
                // list.
                Cursos = new ObservableCollection<T>(await GetCursos());
            }, Messages.ERROR_RECUPERAR_DADES, "Pràctica");
        }

        private void CursoSelected(object obj)
        {
            // obj is the tapped item and must be a T, or the cast throws.
            ServiceFactory.NavigationService.NavigateToPage(Constants.Practiques, Constants.Cursos, new SeguimentPractiquesFilter() { CursId = CursId((T)obj) });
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
