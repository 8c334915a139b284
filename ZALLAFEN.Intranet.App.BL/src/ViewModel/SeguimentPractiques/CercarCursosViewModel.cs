using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// The current courses of the user, as instructor or as trainee; tapping one opens its
    /// practices.
    /// </summary>
    public class CercarCursosViewModel : CursosListViewModel<CercaCursosItemViewModel>
    {
        protected override async Task<IEnumerable<CercaCursosItemViewModel>> GetCursos()
        {
            var cursos = await ManagerFactory.SeguimentPractiquesManager.GetCursList();
            return cursos.Select(curs => new CercaCursosItemViewModel(curs));
        }

        protected override Guid CursId(CercaCursosItemViewModel curs) => curs.Id;
    }
}
