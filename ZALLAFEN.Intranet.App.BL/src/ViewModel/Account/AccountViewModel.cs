using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base of the account pages shown outside the menu (password change, recovery,
    /// configuration): the field colours and their checks.
    /// </summary>
    public abstract class AccountViewModel : BindableViewModel
    {
        protected static readonly Color FieldColor = Color.FromHex(Gray);
        protected static readonly Color ErrorColor = Color.FromHex(Red);

        /// <summary>
        /// Shows a field's message under it and colours its line: red with a message, grey without.
        /// </summary>
        protected bool Check(bool valid, string message, ref string feedback, ref Color color, string feedbackName, string colorName)
        {
            Set(ref feedback, valid ? string.Empty : message, feedbackName);
            Set(ref color, valid ? FieldColor : ErrorColor, colorName);
            return valid;
        }
    }
}
