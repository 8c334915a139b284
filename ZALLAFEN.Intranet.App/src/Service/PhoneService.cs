/*
 * Starts a phone call through Plugin.Messaging's dialer when the device reports that it can place
 * calls. Otherwise it does nothing.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using Plugin.Messaging;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.PhoneService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class PhoneService : IPhoneService
    {
        public void Call(string phone)
        {
            var phoneCallTask = CrossMessaging.Current.PhoneDialer;
            if (phoneCallTask.CanMakePhoneCall)
            {
                // A null or empty number opens a bare "tel:" URI instead of passing an empty
                // number to the dialer.
                if (string.IsNullOrEmpty(phone))
                {
                    Device.OpenUri(new System.Uri("tel:"));
                }
                else
                {
                    phoneCallTask.MakePhoneCall(phone);
                }
            }
        }
    }
}
