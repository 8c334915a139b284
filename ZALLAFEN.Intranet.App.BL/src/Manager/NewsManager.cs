/*
 * Reads one page of news through the base class's GetList, adding the page number to the query
 * string of the News/List path.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.Models;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    /// <summary>
    /// Reads the news, one page at a time, newest first.
    /// </summary>
    public class NewsManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriList = string.Format("{0}/{1}", SERVICE, "News/List");

        public NewsManager(string url)
            : base(url)
        {
        }

        public async Task<List<News>> GetList(int page)
        {
            // The page number goes in as is. For example, page 2 gives News/List?page=2, and no
            // range is checked here.
            return await GetList<News>(string.Format("{0}?page={1}", requestUriList, page));
        }
    }
}
