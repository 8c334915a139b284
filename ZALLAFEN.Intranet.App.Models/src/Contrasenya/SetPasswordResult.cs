/*
 * Outcome of a password change: a success flag and a message text.
 */
namespace ZALLAFEN.Intranet.App.Models.Contrasenya
{
    public class SetPasswordResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
