/*
 * Opens the platform email composer through Plugin.Messaging, addressed to the given mail. It does
 * nothing when the device reports that it cannot send email.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using Plugin.Messaging;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.MailService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class MailService : IMailService
    {
        public void SendMail(string mail)
        {
            var emailMessenger = CrossMessaging.Current.EmailMessenger;
            if (emailMessenger.CanSendEmail)
            {
                emailMessenger.SendEmail(mail);
            }
        }
    }
}
