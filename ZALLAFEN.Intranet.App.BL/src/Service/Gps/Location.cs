/*
 * Plain latitude and longitude pair stored as doubles, set in the constructor and still writable
 * afterwards.
 */
namespace ZALLAFEN.Intranet.App.BL.Service.Gps
{
    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
