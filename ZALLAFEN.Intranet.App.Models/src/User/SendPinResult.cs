/*
 * Outcome of sending a PIN: a success flag and a message text.
 */
namespace ZALLAFEN.Intranet.App.Models.User
{
    public class SendPinResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
