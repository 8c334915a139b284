using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.ViewModel.Tramits;
using ZALLAFEN.Intranet.App.Models;
using ZALLAFEN.Intranet.App.Models.Tramits;
using ZALLAFEN.Intranet.App.Utils;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// A request form: the info toolbar entry, the attach and photo buttons, and save or save and
    /// send of the request the page builds from its fields.
    /// </summary>
    public abstract class TramitFormBaseContentPage<T> : BaseContentPage<T> where T : TramitsBaseFormViewModel
    {
        /// <summary>
        /// The id of the request being edited; null for a new request.
        /// </summary>
        protected string TramitIdValue { get; }

        protected TramitFormBaseContentPage(T viewModel) : base(viewModel)
        {
            ToolbarItems.Add(new ToolbarItem("Info", "ic_info.png", () => ViewModel.DisplayInfoCommand.Execute(null), ToolbarItemOrder.Default, 0));
        }

        protected TramitFormBaseContentPage(Guid id, T viewModel) : this(viewModel)
        {
            TramitIdValue = id.ToString();
        }

        protected Task OnAttach(ListView listView) => Run(ViewModel.AddAttachmentCommand, listView);

        protected Task OnPhoto(ListView listView) => Run(ViewModel.AddPhotoCommand, listView);

        protected Task OnAttachMedic(ListView listView) => Run(ViewModel.AddAttachmentMedicCommand, listView);

        protected Task OnPhotoMedic(ListView listView) => Run(ViewModel.AddPhotoMedicCommand, listView);

        /// <summary>
        /// The list is resized once the file is added, so it shows every row inside the ScrollView.
        /// </summary>
        private Task Run(Command command, ListView listView)
        {
            command.Execute(new Action(() => ResizeListView(listView)));
            return Task.CompletedTask;
        }

        /// <summary>
        /// A draft (Guardat) goes to Save; any other state is saved and sent.
        /// </summary>
        protected async Task OnSave(EstatTramit estat)
        {
            if (await IsValid())
            {
                (estat == EstatTramit.Guardat ? ViewModel.SaveCommand : ViewModel.SaveSendCommand).Execute(CreateTramit(estat));
            }
        }

        protected virtual Task<bool> IsValid()
        {
            return Task.FromResult(true);
        }

        protected abstract TramitRequest CreateTramit(EstatTramit estat);

        /// <summary>
        /// The user's attachments, with the content of each new file; loaded ones only carry their
        /// id.
        /// </summary>
        protected TramitRequestDocument[] GetDocuments()
        {
            return ViewModel.Attachments.Select(attach => new TramitRequestDocument
            {
                Id = attach.Id,
                NomDocument = attach.FileName,
                TipusDocument = (int)TipusDocument.DocumentUsuari,
                Document = attach.Data?.DataArray.BytesToBase64String()
            }).ToArray();
        }

        /// <summary>
        /// Each row is RowHeight plus its 1-unit separator line.
        /// </summary>
        protected void ResizeListView(ListView listView)
        {
            var items = listView.ItemsSource as IList;
            listView.HeightRequest = (items?.Count ?? 0) * (listView.RowHeight + 1);
        }
    }
}
