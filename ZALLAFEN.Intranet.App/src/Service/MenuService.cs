/*
 * Controls the master-detail flyout of the app's main page: it shows or hides the menu and toggles
 * whether swipe gestures can open it. Each call casts Application.Current.MainPage again.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.MenuService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class MenuService : IMenuService
    {
        public GenericMasterDetailPage MainPage => (GenericMasterDetailPage)Application.Current.MainPage;

        public void EnableGesture()
        {
            MainPage.IsGestureEnabled = true;
        }

        public void DisableGesture()
        {
            MainPage.IsGestureEnabled = false;
        }

        public void Show()
        {
            MainPage.IsPresented = true;
        }

        public void Hide()
        {
            MainPage.IsPresented = false;

            // On Android the gesture flag is set true and then false after hiding. Gestures are
            // left disabled whatever their earlier state was.
            if (Device.RuntimePlatform == Device.Android)
            {
                MainPage.IsGestureEnabled = true;
                MainPage.IsGestureEnabled = false;
            }
        }
    }
}
