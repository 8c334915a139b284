/*
 * Contract for moving between app pages. It offers dedicated login, password recovery, password
 * change and config targets, string-keyed navigation and pushes with an optional origin page and
 * parameters, cache removal by key, going back one or more pages, and sign-out.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface INavigationService
    {
        void NavigateToLoginPage();
        void NavigateToRecoverPasswordPage();
        void NavigateToChangePasswordPage(string domain, string username, bool hasConfig);
        void NavigateToConfigPage();
        void NavigateToMasterDetailPage(string option);
        void NavigateToMainPage(string option);
        void NavigateToPage(string option, string fromPage = null, object parameter = null, string parameter2 = null);
        void PushPage(string option, string fromPage = null, object parameter = null);
        void RemoveFromCache(string option);
        void Back();
        void Back(int pages);
        void SignOut();
    }
}
