using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// The finished courses of the user, as instructor or as trainee; tapping one opens its
    /// practices.
    /// </summary>
    public class HistoricCursosViewModel : CursosListViewModel<HistoricCursosItemViewModel>
    {
        protected override async Task<IEnumerable<HistoricCursosItemViewModel>> GetCursos()
        {
            var cursos = await ManagerFactory.SeguimentPractiquesManager.GetCursHistList(string.Empty);
            return cursos.Select(curs => new HistoricCursosItemViewModel(curs));
        }

        protected override Guid CursId(HistoricCursosItemViewModel curs) => curs.Id;
    }
}
