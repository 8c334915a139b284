/*
 * Checks, and when needed requests, one app permission through the Permissions plugin, mapping the
 * app's own Permission enum to the plugin's enum. CheckPermission first reads the current status;
 * if it is not Granted, it asks the user and takes the status reported for that permission. Any
 * exception, including the ArgumentException from an unmapped value, turns into false.
 */
using System;
using System.Threading.Tasks;

using Permission = ZALLAFEN.Intranet.App.BL.Service.Permissions.Permission;
using PluginPermission = Plugin.Permissions.Abstractions.Permission;
using PluginPermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

using ZALLAFEN.Intranet.App.BL.Service.Permissions;

using Plugin.Permissions;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.BL.Service.Permissions.PermissionsService))]
namespace ZALLAFEN.Intranet.App.BL.Service.Permissions
{
    public class PermissionsService : IPermissionsService
    {
        public async Task<bool> CheckPermission(Permission permission)
        {
            try
            {
                PluginPermission publicPermission = GetPluginPermission(permission);
                PluginPermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(publicPermission);

                if (status != PluginPermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(publicPermission);

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(publicPermission);

                    // If the result map lacks the key, status keeps the value from the first
                    // check, so the method returns false.
                    if (results.ContainsKey(publicPermission))
                        //Fem servir el primer element cart el map publicPermission => PluginPermissionStatus només retorna un element
                        status = results[publicPermission];
                }

                return status == PluginPermissionStatus.Granted;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private PluginPermission GetPluginPermission(Permission permission)
        {
            switch (permission)
            {
                case Permission.Location:
                    // Location maps to LocationWhenInUse, so this service only ever asks for
                    // location while the app is in use.
                    return PluginPermission.LocationWhenInUse;
                case Permission.Camera:
                    return PluginPermission.Camera;
                case Permission.Contacts:
                    return PluginPermission.Contacts;
                case Permission.Storage:
                    return PluginPermission.Storage;
                default:
                    // Any enum value not listed throws here, and the catch in CheckPermission
                    // turns that into false.
                    throw new ArgumentException();
            }
        }
    }
}
