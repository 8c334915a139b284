/*
 * Holds only the access_token string returned by a token refresh.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class RefreshTokenResult
    {
        public string access_token { get; set; }
    }
}
