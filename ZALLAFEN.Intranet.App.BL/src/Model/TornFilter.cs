/*
 * Plain filter whose Line and Date are both strings, so the Date format is not checked here.
 */
namespace ZALLAFEN.Intranet.App.BL.Model
{
    public class TornFilter
    {
        public string Line { get; set; }
        public string Date { get; set; }
    }
}
