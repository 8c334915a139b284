/*
 * Contract exposing a read-only flag that reports whether a connection is available.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
    }
}
