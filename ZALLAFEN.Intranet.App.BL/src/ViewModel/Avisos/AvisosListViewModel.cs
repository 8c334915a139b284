/*
 * Keeps the loaded notices in a private list and builds a fresh filtered collection each time
 * Avisos is read. The base class receives the property name and error messages and drives loading,
 * reading and deleting through the overridden hooks. Load maps each notice to a row with its date
 * as text, then fetches the unread count with a second call. The delete hooks refuse while a
 * notice is still pending and otherwise defer to the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.Utils;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Avisos
{
    /// <summary>
    /// The user's notices, filtered by Search on every read of Avisos; deleting, reading all or
    /// deleting all reloads the list and the menu's unread count. A notice still waiting to be
    /// accepted can't be deleted.
    /// </summary>
    public class AvisosListViewModel : MissatgesListViewModel
    {
        private List<AvisosItemViewModel> Avisos_ = new List<AvisosItemViewModel>();
        /// <summary>
        /// Each read builds a new collection, so notifying Avisos is what makes the view pick up a
        /// new list or filter.
        /// </summary>
        public ObservableCollection<AvisosItemViewModel> Avisos =>
            new ObservableCollection<AvisosItemViewModel>(Avisos_.Where(avis => Matches(avis.Title)));

        public AvisosListViewModel() : base(nameof(Avisos), Messages.ERROR_LLEGIR_AVISOS, Messages.ERROR_ESBORRAR_AVISOS)
        {
        }

        /// <summary>
        /// A notice still waiting to be accepted is one of the pending ids kept at start.
        /// </summary>
        private bool IsPending(AvisosItemViewModel avis) =>
            !avis.Accepted && (ServiceFactory.InternalStorageService.PendingAvisos ?? new Guid[0]).Contains(avis.Id);

        protected override async Task Load()
        {
            var avisos = await ManagerFactory.AvisosManager.GetList();
            Avisos_ = avisos.Select(avis => new AvisosItemViewModel { Id = avis.Id, Title = avis.Title, Data = TextUtility.DateToString(avis.Data), Read = avis.Read, Accepted = avis.Accepted }).ToList();
            NotifyPropertyChanged(nameof(Avisos));
            // The count is fetched only after the list loads, so a failed list call leaves the
            // menu count unchanged.
            ServiceFactory.AvisService.UpdateAvisCount(await ManagerFactory.AvisosManager.Count());
        }

        protected override Task ReadAll() => ManagerFactory.AvisosManager.ReadAllAvisos();

        /// <summary>
        /// The item must be an AvisosItemViewModel or the cast throws.
        /// </summary>
        protected override Task<bool> Delete(object item) => ManagerFactory.AvisosManager.DeleteAvis(((AvisosItemViewModel)item).Id);

        protected override Task DeleteAll() => ManagerFactory.AvisosManager.DeleteAllAvisos();

        protected override void OnSelected(object obj)
        {
            var avis = (AvisosItemViewModel)obj;
            // The read flag goes to the detail page along with the id.
            ServiceFactory.NavigationService.NavigateToPage(Constants.DetallAvis, Constants.Avisos, new AvisDetailOptions { Id = avis.Id, Read = avis.Read });
        }

        protected override async Task OnDelete(object obj)
        {
            if (IsPending((AvisosItemViewModel)obj))
            {
                await Notify(Messages.ACCEPTAR_AVIS_ABANS_ESBORRAR);
                return;
            }
            await base.OnDelete(obj);
        }

        protected override async Task OnDeleteAll()
        {
            // This checks the whole loaded list, not only the filtered rows, so one pending notice
            // blocks deleting all of them.
            if (Avisos_.Any(IsPending))
            {
                await Notify(Messages.ACCEPTAR_AVIS_ABANS_ESBORRAR);
                return;
            }
            await base.OnDeleteAll();
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.AvisosLlista);
        }
    }
}
