/*
 * Three password-recovery stages; the enum is internal, since it declares no access modifier.
 */
namespace ZALLAFEN.Intranet.App.BL.Model
{
    enum RecoverPasswordState
    {
        Initial,
        Pin,
        Password
    }
}
