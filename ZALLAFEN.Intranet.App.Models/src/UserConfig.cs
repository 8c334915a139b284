/*
 * User settings: an email address and a mobile number as text.
 */
namespace ZALLAFEN.Intranet.App.Models
{
    public class UserConfig
    {
        public string Email { get; set; }

        public string Mobile { get; set; }
    }
}
