/*
 * Shows the information HTML for one tramit type in a web view and turns links tapped in that HTML
 * into document downloads. The constructor sets an empty HTML source and starts loading at once.
 * Conciliation tramits with a subtype get their own text. Both loading and link handling run
 * inside the inherited Execute wrapper. They rethrow authorization errors to it and report other
 * errors themselves. Going back returns to the conciliation request form when the info page was
 * opened from a new request with a subtype.
 */
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Manager;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.Models.Tramits;
using System;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class TramitInfoViewModel : ContentPageViewModel
    {
        private string BaseUrl { get; set; }

        public HtmlWebViewSource WebViewSource { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Conciliation subtype. When it is non-empty it selects the subtype-specific text and also
        /// changes where OnBack goes.
        /// </summary>
        public string Subtipusconciliacio { get; set; }

        /// <summary>
        /// Null when no existing tramit is involved. OnBack uses this to choose its destination.
        /// </summary>
        public Guid? IdTramit { get; set; }

        private TipusTramit TipusTramit { get; set; }

        public Command NavigatingCommand { get; set; }

        public Command LoadCommand { get; set; }

        #region Constructor

        public TramitInfoViewModel(TipusTramit tipus, string descripcio, string subtipusconciliacio, Guid? idTramit)
        {
            TipusTramit = tipus;
            Title = descripcio;
            Subtipusconciliacio = subtipusconciliacio;
            IdTramit = idTramit;
            // Starts as empty HTML so the web view has a source before the asynchronous load fills
            // it in.
            WebViewSource = new HtmlWebViewSource();
            WebViewSource.Html = string.Empty;
            LoadCommand = new Command(OnLoad);
            NavigatingCommand = new Command(OnNavigating);
            LoadCommand.Execute(null);
        }

        #endregion Constructor

        #region Command implementation

        private void OnLoad(object obj)
        {
            LoadInformacio();
        }

        #endregion Command implementation

        #region Private methods

        private async void LoadInformacio()
        {
            await Execute(async () =>
            {
                try
                {
                    IsBusy = true;
                    // The subtype text is used only for conciliation tramits with a non-empty
                    // subtype. Every other case, including conciliation without a subtype, gets
                    // the generic text for the type.
                    if (TipusTramit == TipusTramit.Conciliacio && !string.IsNullOrEmpty(Subtipusconciliacio))
                        WebViewSource.Html = await ManagerFactory.TramitsManager.InformacioConciliacio(Subtipusconciliacio);
                    else
                        WebViewSource.Html = await ManagerFactory.TramitsManager.Informacio(TipusTramit);

                    IsBusy = false;
                }
                catch (ExceptionUnauthorized ex)
                {
                    // Rethrown so the enclosing Execute call receives authorization failures. In
                    // this path IsBusy is not reset here.
                    throw ex;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    IsBusy = false;
                    await Notify("No s'ha pogut recuperar les dades");
                }
            });
        }

        private async void OnNavigating(object obj)
        {
            await Execute(async () =>
            {
                try
                {
                    IsBusy = true;
                    // The navigation parameter is the tapped link. Its last path segment becomes
                    // the saved file name, and the text before its first dot becomes the document
                    // id. For example, "docs/abc123.pdf" gives the file "abc123.pdf" and the id
                    // "abc123".
                    var link = (string)obj;
                    var filename = link.Split('/').Last();
                    var fileid = filename.Split('.').First();
                    // A link ending in "/" or a name starting with "." yields an empty id, so
                    // nothing is downloaded and only the busy flag is cleared.
                    if (!string.IsNullOrEmpty(fileid))
                    {
                        var doc = await ManagerFactory.DocumentsManager.GetDocument(fileid);
                        // Save comes before Show because Show opens the file by the same name.
                        ServiceFactory.FileService.Save(filename, doc);
                        ServiceFactory.FileService.Show(filename);
                    }
                    IsBusy = false;
                }
                catch (ExceptionUnauthorized ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex.Message);
                    IsBusy = false;
                    await ServiceFactory.DialogService.DisplayAlert("Notificació", "No s'ha pogut recuperar les dades");
                }
            });
        }

        #endregion Private methods

        #region Metodes

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.TramitInfo);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // Opened from a new conciliation request, meaning a subtype is set but there is no
            // tramit id. In that case it goes back to the request page and passes the subtype. All
            // other cases use a normal back navigation.
            if (!string.IsNullOrEmpty(Subtipusconciliacio))
            {
                if (!IdTramit.HasValue)
                {
                    ServiceFactory.NavigationService.NavigateToPage("Sol·licitud de tràmit de conciliació", "Tràmits", null, Subtipusconciliacio);
                    return;
                }
            }
            ServiceFactory.NavigationService.Back();
        }

        #endregion Metodes
    }
}
