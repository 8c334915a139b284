/*
 * Contract exposing a single read-only base URL string for assets.
 */
namespace ZALLAFEN.Intranet.App.BL.Service.Assets
{
    public interface IAssetsService
    {   
        string BaseUrl { get; }        
    }
}
