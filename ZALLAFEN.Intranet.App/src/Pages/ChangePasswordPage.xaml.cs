/*
 * Xamarin.Forms page that builds a password-change view model from the domain, username and config
 * flag it receives, and routes the hardware back button to that view model's back command.
 */
#region Using

using ZALLAFEN.Intranet.App.BL.ViewModel.Password.Change;
using Xamarin.Forms;

#endregion

namespace ZALLAFEN.Intranet.App.Pages
{
    /// <summary>
    /// Page used to change password.
    /// </summary>
    public partial class ChangePasswordPage : ContentPage
    {
        #region Class

        /// <summary>
        /// Reads the view model back from BindingContext by cast, so it depends on the constructor
        /// having set that context.
        /// </summary>
        ChangePasswordViewModel ChangePasswordViewModel => (ChangePasswordViewModel)BindingContext;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ChangePasswordPage(string domain, string username, bool hasConfig)
        {
            InitializeComponent();
            BindingContext = new ChangePasswordViewModel(domain, username, hasConfig);
        }

        #endregion

        #region Events
        #region Back
        /// <summary>
        /// When BackButtonPressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ChangePasswordViewModel.OnBackCommand.Execute(null);
            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // pop and leaves navigation to OnBackCommand.
            return true;
        }
        #endregion Back
        #endregion Events
    }
}
