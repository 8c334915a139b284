/*
 * Reads holiday and working-day adjustment data: the dates for a year and month, and the counts of
 * days taken and not taken for a year, from two parallel sets of endpoints with identical query
 * shapes. Year and month are ints, so they format as digits, with a leading minus for negative
 * values, and need no escaping. The public list methods await the inherited call, while the
 * internal count methods return its task directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class VacancesManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriVacancesList = string.Format("{0}/{1}", SERVICE, "Vacances/Vacances/List");
        private string requestUriVacancesDiesRealitzats = string.Format("{0}/{1}", SERVICE, "Vacances/Vacances/DiesRealitzats");
        private string requestUriVacancesDiesNoRealitzats = string.Format("{0}/{1}", SERVICE, "Vacances/Vacances/DiesNoRealitzats");

        private string requestUriAjustosJornadaList = string.Format("{0}/{1}", SERVICE, "Vacances/AjustosJornada/List");
        private string requestUriAjustosJornadaDiesRealitzats = string.Format("{0}/{1}", SERVICE, "Vacances/AjustosJornada/DiesRealitzats");
        private string requestUriAjustosJornadaDiesNoRealitzats = string.Format("{0}/{1}", SERVICE, "Vacances/AjustosJornada/DiesNoRealitzats");

        public VacancesManager(string url)
            : base(url)
        { }

        public async Task<List<DateTime>> ListVacances(int year, int month)
        {
            return await GetList<DateTime>(string.Format("{0}?year={1}&month={2}", requestUriVacancesList, year, month));
        }

        /// <summary>
        /// Returns the inherited task without async and await, so no extra state machine is
        /// created; an exception thrown synchronously by GetSingle before it returns a task would
        /// surface at this call instead of when the task is awaited.
        /// </summary>
        internal Task<int> GetVacancesDiesNoRealitzats(int year)
        {
            return GetSingle<int>(string.Format("{0}?year={1}", requestUriVacancesDiesNoRealitzats, year));
        }

        internal Task<int> GetVacancesDiesRealitzats(int year)
        {
            return GetSingle<int>(string.Format("{0}?year={1}", requestUriVacancesDiesRealitzats, year));
        }



        /// <summary>
        /// Mirrors ListVacances on the AjustosJornada path; the result is a list of dates for the
        /// given year and month.
        /// </summary>
        public async Task<List<DateTime>> ListAjustosJornada(int year, int month)
        {
            return await GetList<DateTime>(string.Format("{0}?year={1}&month={2}", requestUriAjustosJornadaList, year, month));
        }

        internal Task<int> GetAjustosJornadaDiesNoRealitzats(int year)
        {
            return GetSingle<int>(string.Format("{0}?year={1}", requestUriAjustosJornadaDiesNoRealitzats, year));
        }

        internal Task<int> GetAjustosJornadaDiesRealitzats(int year)
        {
            return GetSingle<int>(string.Format("{0}?year={1}", requestUriAjustosJornadaDiesRealitzats, year));
        }
    }
}
