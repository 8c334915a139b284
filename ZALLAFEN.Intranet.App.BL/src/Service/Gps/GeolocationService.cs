/*
 * Gets one GPS fix from the Geolocator plugin, using the accuracy and timeout set in Constants,
 * and returns only its latitude and longitude as a Location.
 */
using System;
using System.Threading.Tasks;

using ZALLAFEN.Intranet.App.BL.Service.Gps;

using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.BL.Service.Gps.GeolocationService))]
namespace ZALLAFEN.Intranet.App.BL.Service.Gps
{
    public class GeolocationService : IGeolocationService
    {
        public async Task<Location> GetLocationAsync()
        {
            IGeolocator locator = CrossGeolocator.Current;
            locator.DesiredAccuracy = Constants.GPS_DESIRED_ACCURACY;

            // GPS_TIME_OUT is read as a number of seconds.
            Position position = await locator.GetPositionAsync(TimeSpan.FromSeconds(Constants.GPS_TIME_OUT));

            return new Location(position.Latitude, position.Longitude);
        }
    }
}
