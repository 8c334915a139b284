/*
 * Error reply of a sign-in, as an error code and its description text.
 */
namespace ZALLAFEN.Intranet.App.Models.Login
{
    public class AuthenticationError
    {
        public string error { get; set; }

        public string error_description { get; set; }
    }
}
