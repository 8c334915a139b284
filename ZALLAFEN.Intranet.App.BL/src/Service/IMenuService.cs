/*
 * Contract to show or hide the menu and to enable or disable its gesture.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IMenuService
    {
        void EnableGesture();
        void DisableGesture();
        void Show();
        void Hide();
    }
}
