namespace ZALLAFEN.Intranet.App.Pages
{
    using Xamarin.Forms;

    public class UnanimatedNavigationPage : NavigationPage
    {
        /// <summary>
        /// Passes the root page to NavigationPage; no behaviour is added or overridden here.
        /// </summary>
        public UnanimatedNavigationPage(Page page) : base(page)
        {
        }
    }
}
