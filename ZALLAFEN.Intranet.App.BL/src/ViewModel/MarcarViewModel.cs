/*
 * Drives the clock-in screen: OnLoad fetches today's seconds worked and the in/out state from the
 * Teempo manager, and EsDins then decides which fields, button text and night check the page
 * shows. MarcarEntradaSortida reads the position when allowed, sends an entry or an exit, and on
 * success calls OnLoad again, so the state flips from the server's answer rather than locally. The
 * list getters and GetColectiu feed the page's pickers, and every call that meets
 * ExceptionUnauthorized signs the user out instead of throwing. IsEnabled keeps the button's
 * colours and enabled flag in step.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.BL.Exceptions;
using ZALLAFEN.Intranet.App.BL.Service.Gps;
using ZALLAFEN.Intranet.App.BL.Service.Permissions;
using ZALLAFEN.Intranet.App.Models.Teempo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// Clocks in or out with the position when the device gives it, and shows the time worked
    /// today. EsDins (clocked in) decides whether the next punch is an entry or an exit.
    /// </summary>
    public class MarcarViewModel : ContentPageViewModel
    {
        private bool IsEnabled_ { get; set; }
        /// <summary>
        /// Enabling or disabling also sets the button colours and IsButtonEnabled together.
        /// </summary>
        public bool IsEnabled
        {
            get { return IsEnabled_; }
            set
            {
                // Equal values return early, so the colours and IsButtonEnabled are only written
                // when the state really changes; bindings see the change through those three
                // properties, which each notify.
                if (IsEnabled_ != value)
                {
                    IsEnabled_ = value;
                    if (value)
                    {
                        ColorButton = Colors.ColorButtonEnabled;
                        ColorButtonTitle = Colors.ColorButtonTitleEnabled;
                        IsButtonEnabled = true;
                    }
                    else
                    {
                        ColorButton = Colors.ColorButtonDisabled;
                        ColorButtonTitle = Colors.ColorButtonTitleDisabled;
                        IsButtonEnabled = false;
                    }
                }
            }
        }
        private bool IsButtonEnabled_ { get; set; }
        public bool IsButtonEnabled
        {
            get { return IsButtonEnabled_; }
            set
            {
                if (IsButtonEnabled_ != value)
                {
                    IsButtonEnabled_ = value;
                    NotifyPropertyChanged("IsButtonEnabled");
                }
            }
        }
        private string ColorButtonTitle_ { get; set; }
        public string ColorButtonTitle
        {
            get { return EmptyStringIfNull(ColorButtonTitle_); }
            set
            {
                if (ColorButtonTitle_ != value)
                {
                    ColorButtonTitle_ = value;
                    NotifyPropertyChanged("ColorButtonTitle");
                }
            }
        }
        private string ColorButton_ { get; set; }
        public string ColorButton
        {
            get { return EmptyStringIfNull(ColorButton_); }
            set
            {
                if (ColorButton_ != value)
                {
                    ColorButton_ = value;
                    NotifyPropertyChanged("ColorButton");
                }
            }
        }

        private bool EsDins_ { get; set; }
        /// <summary>
        /// Clocked in: the button clocks out and asks for a reason; otherwise it clocks in and asks
        /// for a work type.
        /// </summary>
        public bool EsDins
        {
            get { return EsDins_; }
            private set
            {
                EsDins_ = value;
                // The setter has no equality check, so every assignment refreshes EsDins and the
                // four properties that read it, which would otherwise show stale values.
                NotifyPropertyChanged("EsDins");
                NotifyPropertyChanged("ShowMotiu");
                NotifyPropertyChanged("ShowTipusTreball");
                NotifyPropertyChanged("TextButton");
                NotifyPropertyChanged("MostrarCheckNocturn");
            }
        }

        public bool ShowMotiu { get { return EsDins; } }
        public bool ShowTipusTreball { get { return !EsDins; } }
        public string TextButton { get { return EsDins ? "MARCAR SORTIDA" : "MARCAR ENTRADA"; } }

        private bool MostrarCheckNocturn_ { get; set; }
        public bool MostrarCheckNocturn
        {
            // The night option shows only for a clock-in: with MostrarBotoNocturn true and EsDins
            // true it is hidden, and it shows again once EsDins is false.
            get { return MostrarCheckNocturn_ && !EsDins; }
            set
            {
                MostrarCheckNocturn_ = value;
                NotifyPropertyChanged("MostrarCheckNocturn");
            }
        }

        private string TextLabel_ { get; set; }
        public string TextLabel
        {
            get { return EmptyStringIfNull(TextLabel_); }
            set
            {
                if (TextLabel_ != value)
                {
                    TextLabel_ = value;
                    NotifyPropertyChanged("TextLabel");
                }
            }
        }

        public MarcarViewModel()
        {
            // IsEnabled_ starts false, so this assignment passes the change check and sets the
            // enabled colours and IsButtonEnabled on creation.
            IsEnabled = true;
        }

        /// <summary>
        /// Reads today's punches: the time worked and whether the user is clocked in.
        /// </summary>
        public async Task OnLoad()
        {
            try
            {
                InfoMarcatgesDia info = await ManagerFactory.TeempoManager.GetInfoMarcatgesDia();
                // Example: 30600 seconds gives 8 h 30 min; 95400 gives 26 h 30 min because
                // TotalHours is cast instead of using Hours; 3660 gives 1 h 01 min from the
                // two-digit minutes format.
                TimeSpan treballat = TimeSpan.FromSeconds(info.SegonsTreballats);
                TextLabel = $"{(int)treballat.TotalHours} h {treballat.Minutes:00} min";
                EsDins = info.EsDins;
                MostrarCheckNocturn = await ManagerFactory.TeempoManager.MostrarBotoNocturn();
            }
            catch (ExceptionUnauthorized)
            {
                // After signing out, the label, EsDins and the night option keep their previous
                // values.
                ServiceFactory.NavigationService.SignOut();
            }
        }

        public async Task<IEnumerable<TipusTreball>> GetTipusTreball()
        {
            try
            {
                // await binds tighter than ??, so a null answer from the manager becomes an empty
                // list; both paths of this method return a list, never null.
                return await ManagerFactory.TeempoManager.GetTipusTreball() ?? new List<TipusTreball>();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            return new List<TipusTreball>();
        }

        public async Task<IEnumerable<Motiu>> GetMotius()
        {
            try
            {
                // Same pattern as GetTipusTreball: a null answer or an expired session both give
                // an empty list.
                return await ManagerFactory.TeempoManager.GetMotius() ?? new List<Motiu>();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            return new List<Motiu>();
        }

        /// <summary>
        /// The user's group, whose TipoTrabajoId is the default work type; null when unauthorized.
        /// </summary>
        public async Task<Colectiu> GetColectiu()
        {
            try
            {
                return await ManagerFactory.TeempoManager.GetColectiu();
            }
            catch (ExceptionUnauthorized)
            {
                ServiceFactory.NavigationService.SignOut();
            }
            return null;
        }

        /// <summary>
        /// Clocks out with the reason when clocked in, else clocks in with the work type. The
        /// position is sent when the location permission is granted and a fix is found. EsDins is
        /// reloaded before this returns.
        /// </summary>
        public async Task MarcarEntradaSortida(int motiuId, int tipusTreballId, bool isNocturn)
        {
            // EsDins is read once, before any await: OnLoad changes it on success, and the choice
            // of entry or exit and both error messages must follow the state the user saw when
            // tapping.
            bool sortida = EsDins;
            await Run(async () =>
            {
                Location location = null;
                // Without the permission no position is requested and the punch is sent without
                // coordinates.
                if (await ServiceFactory.PermissionsService.CheckPermission(Permission.Location))
                {
                    try
                    {
                        location = await ServiceFactory.GeolocationService.GetLocationAsync();
                    }
                    catch (Exception)
                    {
                        // Any failure to get a fix is dropped, so the punch still goes through,
                        // only without a position.
                        location = null;
                    }
                }

                bool result;
                if (sortida)
                {
                    result = location == null
                        ? await ManagerFactory.TeempoManager.NovaSortida(motiuId)
                        : await ManagerFactory.TeempoManager.NovaSortida(motiuId, location.Latitude, location.Longitude);
                }
                else
                {
                    result = location == null
                        ? await ManagerFactory.TeempoManager.NovaEntrada(tipusTreballId, isNocturn)
                        : await ManagerFactory.TeempoManager.NovaEntrada(tipusTreballId, location.Latitude, location.Longitude, isNocturn);
                }

                // Only a successful punch reloads, which is what flips EsDins and updates the
                // worked time and the night option.
                if (result)
                {
                    await OnLoad();
                }
                else
                {
                    // A false result shows the failure message; the same message is passed to Run
                    // as its second argument.
                    await Notify(sortida ? Messages.ERROR_MARCAR_SORTIDA : Messages.ERROR_MARCAR_ENTRADA);
                }
            }, sortida ? Messages.ERROR_MARCAR_SORTIDA : Messages.ERROR_MARCAR_ENTRADA);
        }

        protected override void OnAppearing(object obj)
        {
            TrackPage(Constant.App.Page.Temps);
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            // Leaving this page always goes to the main page on Notícies.
            ServiceFactory.NavigationService.NavigateToMainPage("Notícies");
        }
    }
}
