/*
 * Contract with one void method that sends mail given a single string.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IMailService
    {
        void SendMail(string mail);
    }
}
