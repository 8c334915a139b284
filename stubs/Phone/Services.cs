// Stands in for the phone: the services that a phone's platform project registers for the app.
using System;
using Xamarin.Forms;

namespace Phone
{
    public partial class PhoneHost
    {
        /// <summary>Registers the platform services, before the app is made.</summary>
        void RegisterServices()
        {
        }

        /// <summary>Makes the real app, as the phone's launcher does.</summary>
        static Application CreateApp(PhoneOptions options) =>
            throw new InvalidOperationException("the app is not referenced yet");
    }
}
