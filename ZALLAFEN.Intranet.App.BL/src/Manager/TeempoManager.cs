/*
 * Talks to the time-clock endpoints: it reads reference lists (motius, work types, collective),
 * asks whether the night button should show, sends clock-in and clock-out marks with or without
 * coordinates, and reads a day's or today's marks. Most members are internal, so only code in this
 * assembly can call them, while the two mark-reading methods are public. Coordinates pass through
 * the private ToString so the query always uses a dot as the decimal separator.
 */
using ZALLAFEN.Intranet.App.Models.Teempo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class TeempoManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriMotius = string.Format("{0}/{1}", SERVICE, "Teempo/Motius");
        private string requestUriTipusTreball = string.Format("{0}/{1}", SERVICE, "Teempo/TipusTreball");
        private string requestUriColectiu = string.Format("{0}/{1}", SERVICE, "Teempo/Colectiu");
        private string requestUriNovaEntrada = string.Format("{0}/{1}", SERVICE, "Teempo/NovaEntrada");
        private string requestUriNovaSortida = string.Format("{0}/{1}", SERVICE, "Teempo/NovaSortida");
        private string requestUriGetInfoMarcatgesDia = string.Format("{0}/{1}", SERVICE, "Teempo/GetInfoMarcatgesDia");
        private string requestUriToday = string.Format("{0}/{1}", SERVICE, "Teempo/Today");
        private string requestUriDay = string.Format("{0}/{1}", SERVICE, "Teempo/Day");
        private string requestUriNocturn = string.Format("{0}/{1}", SERVICE, "Teempo/MostrarBotoNocturn");

        public TeempoManager(string url)
            :base(url)
        {
        }


        internal async Task<InfoMarcatgesDia> GetInfoMarcatgesDia()
        {
            return await GetSingle<InfoMarcatgesDia>(requestUriGetInfoMarcatgesDia);
        }

        internal async Task<IEnumerable<Motiu>> GetMotius()
        {
            return await GetList<Motiu>(requestUriMotius);
        }

        internal async Task<IEnumerable<TipusTreball>> GetTipusTreball()
        {
            return await GetList<TipusTreball>(requestUriTipusTreball);
        }

        internal async Task<Colectiu> GetColectiu()
        {
            return await GetSingle<Colectiu>(requestUriColectiu);
        }

        /// <summary>
        /// string.Format renders the bool as "True" or "False", e.g. tipusTreball 3 on a night
        /// shift gives "?tipusTreball=3&amp;isNocturn=True".
        /// </summary>
        internal async Task<bool> NovaEntrada(int tipusTreball, bool isNocturn)
        {
            var url = string.Format("{0}?tipusTreball={1}&isNocturn={2}", requestUriNovaEntrada, tipusTreball, isNocturn);
            return await GetSingle<bool>(url);
        }

        internal async Task<bool> MostrarBotoNocturn()
        {
            return await GetSingle<bool>(requestUriNocturn);
        }

        /// <summary>
        /// Overload with location: same endpoint as the overload above, with latitude and longitude
        /// placed before the other parameters.
        /// </summary>
        internal async Task<bool> NovaEntrada(int tipusTreball, double latitude, double longitude, bool isNocturn)
        {
            var url = string.Format("{0}?latitude={1}&longitude={2}&tipusTreball={3}&isNocturn={4}", requestUriNovaEntrada, ToString(latitude), ToString(longitude), tipusTreball, isNocturn);
            return await GetSingle<bool>(url);
        }

        internal async Task<bool> NovaSortida(int motiu)
        {
            return await GetSingle<bool>(string.Format("{0}?motiu={1}", requestUriNovaSortida, motiu));
        }

        /// <summary>
        /// Like the clock-in overload with coordinates, except that the only other value is the
        /// motiu id.
        /// </summary>
        internal async Task<bool> NovaSortida(int motiu, double latitude, double longitude)
        {
            var url = string.Format("{0}?motiu={1}&latitude={2}&longitude={3}", requestUriNovaSortida, motiu, ToString(latitude), ToString(longitude));
            return await GetSingle<bool>(url);
        }


        public async Task<IEnumerable<Marcatge>> GetMarcadesDay(DateTime date)
        {
            // The date travels inside a posted MarcadesFilter rather than the query, so no
            // culture-dependent date text reaches the URI.
            return await Post<Models.Marcades.MarcadesFilter, IEnumerable<Marcatge>>(requestUriDay, "filter", new Models.Marcades.MarcadesFilter() { Date = date });
        }

        public async Task<IEnumerable<Marcatge>> GetMarcadesToday()
        {
            return await Get<IEnumerable<Marcatge>>(requestUriToday);
        }

        /// <summary>
        /// Uses the invariant culture so 41.5 becomes "41.5"; under a culture with a comma decimal
        /// separator the default ToString would give "41,5".
        /// </summary>
        private string ToString(double val)
        {
            return val.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }


    }
}
