/*
 * Gives the notices and notifications lists their shared commands: reload, select, delete one,
 * delete all and read all. Each command runs through Run, so it needs a connection and sets the
 * busy flag. After a successful read all, delete or delete all, Load runs again so the list
 * follows the service. The subclass supplies the list, the service calls and the error texts.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Base of the notices and notifications lists: reading all, deleting one or deleting all
    /// reloads the list, and a failure shows the list's own text for it.
    /// </summary>
    public abstract class MissatgesListViewModel : SearchListViewModel
    {
        private readonly string DeleteError;

        public Command SelectedCommand { get; set; }
        public Command ReloadCommand { get; set; }
        public Command DeleteCommand { get; set; }
        public Command ReadAllCommand { get; set; }
        public Command DeleteAllCommand { get; set; }
        public Command OnTrackPageCommand => AppearingCommand;

        protected MissatgesListViewModel(string listName, string readAllError, string deleteError) : base(listName)
        {
            DeleteError = deleteError;
            SelectedCommand = new Command(OnSelected);
            // Reload shows Run's default error, not the list's own texts.
            ReloadCommand = new Command(async () => await Run(Load));
            DeleteCommand = new Command(async obj => await OnDelete(obj));
            ReadAllCommand = new Command(async () => await Run(async () => { await ReadAll(); await Load(); }, readAllError));
            DeleteAllCommand = new Command(async () => await OnDeleteAll());
            // Load runs here, before the subclass constructor body, so it must not rely on fields
            // that body sets.
            ReloadCommand.Execute(null);
        }

        /// <summary>
        /// The list and the menu's unread count.
        /// </summary>
        protected abstract Task Load();

        protected abstract Task ReadAll();

        /// <summary>
        /// False when the service refuses it.
        /// </summary>
        protected abstract Task<bool> Delete(object item);

        protected abstract Task DeleteAll();

        protected abstract void OnSelected(object item);

        protected virtual async Task OnDelete(object item)
        {
            await Run(async () =>
            {
                // A refusal and a thrown failure both show DeleteError: the first through Notify,
                // the second through Run's alert.
                if (await Delete(item)) await Load();
                else await Notify(DeleteError);
            }, DeleteError);
        }

        protected virtual async Task OnDeleteAll()
        {
            await Run(async () => { await DeleteAll(); await Load(); }, DeleteError);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        /// <summary>
        /// Back leads to the news menu page, whichever list is open.
        /// </summary>
        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.NavigateToMainPage(Constants.Noticies);
        }
    }
}
