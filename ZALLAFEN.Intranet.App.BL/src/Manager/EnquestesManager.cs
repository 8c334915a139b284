/*
 * Fetches the list of Enquestes for a given domain and user by building a relative query URI under
 * the SERVICE prefix and passing it to the inherited GetList.
 */
using ZALLAFEN.Intranet.App.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class EnquestesManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriList = string.Format("{0}/{1}", SERVICE, "Enquestes/List");

        public EnquestesManager(string url)
            :base(url)
        {

        }

        public async Task<List<Enquestes>> GetList(string domain, string user)
        {
            return await GetList<Enquestes>(string.Format("{0}?domain={1}&user={2}", requestUriList, Encode(domain), Encode(user)));
        }

        /// <summary>
        /// Percent-encodes a query value so reserved characters cannot split the query, e.g.
        /// "a&amp;b" becomes "a%26b"; null becomes an empty string, giving "user=" rather than an
        /// exception.
        /// </summary>
        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
