// Stands in for the Plugin.Messaging package (not served): instead of opening the dialer or the mail
// composer, the device reports what it would do through Report (the phone stand-in prints it).
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Messaging Current { get; } = new Messaging();

        /// <summary>Where the device says what it does; the console unless the phone sets it.</summary>
        public static Action<string> Report { get; set; } = Console.WriteLine;
    }

    public class Messaging
    {
        public EmailMessenger EmailMessenger { get; } = new EmailMessenger();

        public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
    }

    public class EmailMessenger
    {
        public bool CanSendEmail => true;

        public void SendEmail(string to) => CrossMessaging.Report("[mail] " + to);
    }

    public class PhoneDialer
    {
        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number) => CrossMessaging.Report("[dial] " + number);
    }
}
