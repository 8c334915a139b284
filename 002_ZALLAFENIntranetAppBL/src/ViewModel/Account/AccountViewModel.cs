using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base of the account pages shown outside the menu (password change, recovery,
    /// configuration): change notification, the busy flag and the field colours.
    /// </summary>
    public abstract class AccountViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected static readonly Color FieldColor = Color.FromHex(Gray);
        protected static readonly Color ErrorColor = Color.FromHex(Red);

        bool IsBusy_;
        public bool IsBusy { get { return IsBusy_; } set { Set(ref IsBusy_, value); } }

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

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
