/*
 * Fetches shift data: the list of lines, the dates available for one line, and the file for a line
 * and date, returned as raw bytes through GetFile. The line and date taken by the later calls are
 * plain strings escaped by Encode, a null one becoming an empty value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Manager
{
    public class TornsManager : BaseManager
    {
        private const string SERVICE = "ZALLAFEN.Intranet.App.WS";
        private string requestUriFile = string.Format("{0}/{1}", SERVICE, "Torns/File");
        private string requestUriLines = string.Format("{0}/{1}", SERVICE, "Torns/Lines");
        private string requestUriDates = string.Format("{0}/{1}", SERVICE, "Torns/Dates");

        public TornsManager(string url)
            : base(url)
        {
        }

        public async Task<List<string>> GetLines()
        {
            return await GetList<string>(requestUriLines);
        }

        public async Task<List<string>> GetDates(string line)
        {
            return await GetList<string>(string.Format("{0}?line={1}", requestUriDates, Encode(line)));
        }

        public async Task<byte[]> GetTorns(string line, string date)
        {
            return await GetFile(string.Format("{0}?line={1}&date={2}", requestUriFile, Encode(line), Encode(date)));
        }

        private static string Encode(string value)
        {
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }
    }
}
