// Stands in for the Plugin.Geolocator package (not served): the device's position is the one
// that the phone stand-in gives it.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        Task<Position> GetPositionAsync(TimeSpan timeout);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }

    public class Geolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; }

        /// <summary>The device's position; null while it has no fix.</summary>
        public Position Position { get; set; }

        public Task<Position> GetPositionAsync(TimeSpan timeout) =>
            Position != null ? Task.FromResult(Position) : Task.FromException<Position>(new TimeoutException("No position within " + timeout));
    }
}
