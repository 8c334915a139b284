/*
 * Holds the reply to a sign-in: who the user is, the access and refresh tokens with their type and
 * lifetime, and version and configuration details for the app.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class AuthenticationResult
    {
        public string name { get; set; }
        public string mail { get; set; }
        public string code { get; set; }
        public string has_picture { get; set; }
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public double min_version { get; set; }
        public string update_url { get; set; }
        public bool has_config { get; set; }
    }
}
