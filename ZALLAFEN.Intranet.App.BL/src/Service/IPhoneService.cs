/*
 * Contract with one method that calls a given phone string.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IPhoneService
    {
        void Call(string phone);
    }
}
