// Stands in for the Plugin.Connectivity package (not served): the connection state is a switch
// that the phone stand-in turns off and on; it is on by default.
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }
}
