/*
 * Keeps hex colour strings in public static fields, read through the class itself without needing
 * an instance.
 */
namespace ZALLAFEN.Intranet.App.BL.Contants
{
    public class Colors
    {
        public Colors()
        {

        }
        public static string LightGray = "#c8c7c2";

        public static string DarkGray = "#eeeae4";

        public static string SoftGray = "#e5e5e5";

        public static string White = "#ffffff";

        /// <summary>
        /// Button colours come in pairs, a background and a title colour, for the disabled and
        /// enabled states.
        /// </summary>
        public static string ColorButtonDisabled = "#aab2bd";

        public static string ColorButtonTitleDisabled = "#e7eaed";

        public static string ColorButtonEnabled = "#97d700";

        public static string ColorButtonTitleEnabled = "#ffffff";

    }
}
