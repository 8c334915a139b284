/*
 * Defines four checkable permissions and a contract that asynchronously reports, as a bool, the
 * result of checking one.
 */
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Service.Permissions
{
    public enum Permission
    {
        Storage,
        Contacts,
        Camera,
        Location
    }

    public interface IPermissionsService
    {
        Task<bool> CheckPermission(Permission permission);
    }
}
