/*
 * Contract that asynchronously yields the device's current Location value.
 */
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Service.Gps
{
    public interface IGeolocationService
    {
        Task<Location> GetLocationAsync();
    }
}
