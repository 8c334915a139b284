/*
 * Loads one practice by the id in the filter, fills the form fields from it, and lets Save send it
 * to the manager with the chosen instructor. Init first reads the practice, which gives the course
 * and the day, and only then asks for the instructors of that course on that day and selects the
 * one already on the practice. NoEsFutura compares the planned start with the device's clock and
 * drives the send button's colours. Anular passes the same filter to the cancel page.
 */
using ZALLAFEN.Intranet.App.BL.Constant;
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.Models.SeguimentPractiques;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// The trainee's form for a planned practice: the instructor, the real times, the tasks done
    /// and observations, sent to the instructor for validation. A practice still to come can only
    /// be cancelled.
    /// </summary>
    public class EvaluaPracticaViewModel : PracticaFormViewModel
    {
        SeguimentPractiquesFilter Filter { get; set; }

        /// <summary>
        /// Id is read from the filter on each use, from PractidaId as named there.
        /// </summary>
        Guid Id { get { return Filter.PractidaId; } }

        DateTime Dia_;
        /// <summary>
        /// Dia holds only the date part of the planned start; Init sets it before asking for
        /// instructors.
        /// </summary>
        protected override DateTime Dia => Dia_;

        protected override Guid? PracticaId => Id;

        List<InstructorItemViewModel> Instructors_;
        public List<InstructorItemViewModel> Instructors
        {
            get { return Instructors_; }
            set { Instructors_ = value; NotifyPropertyChanged("Instructors"); }
        }

        string Data_;
        public string Data
        {
            get { return Data_; }
            set
            {
                if (Data_ != value)
                {
                    Data_ = value;
                    NotifyPropertyChanged("Data");
                }
            }
        }

        string Tasques_;
        public string Tasques
        {
            get { return Tasques_; }
            set
            {
                if (Tasques_ != value)
                {
                    Tasques_ = value;
                    NotifyPropertyChanged("Tasques");
                }
            }
        }

        string Observacions_;
        public string Observacions
        {
            get { return Observacions_; }
            set
            {
                if (Observacions_ != value)
                {
                    Observacions_ = value;
                    NotifyPropertyChanged("Observacions");
                }
            }
        }

        bool NoEsFutura_;
        /// <summary>
        /// A practice that has not started yet cannot be filled in or sent.
        /// </summary>
        public bool NoEsFutura
        {
            get { return NoEsFutura_; }
            set
            {
                if (NoEsFutura_ != value)
                {
                    NoEsFutura_ = value;
                    NotifyPropertyChanged("NoEsFutura");
                    // ColorEnviarButton and ColorEnviarButtonTitle are derived from NoEsFutura, so
                    // each change notifies them too.
                    NotifyPropertyChanged("ColorEnviarButton");
                    NotifyPropertyChanged("ColorEnviarButtonTitle");
                }
            }
        }

        public string ColorEnviarButton { get { return NoEsFutura ? Colors.ColorButtonEnabled : Colors.ColorButtonDisabled; } }
        public string ColorEnviarButtonTitle { get { return NoEsFutura ? Colors.ColorButtonTitleEnabled : Colors.ColorButtonTitleDisabled; } }

        public Command AnularCommand { get; set; }
        public Command InitCommand { get; set; }

        public EvaluaPracticaViewModel(SeguimentPractiquesFilter filter)
        {
            Filter = filter;

            AnularCommand = new Command(Anular);
            InitCommand = new Command(Init);

            // Init starts as the page is built, so the fields stay empty until GetPractica
            // returns.
            InitCommand.Execute(null);
        }

        /// <summary>
        /// Adapts the Task-returning Init to the Command's void callback.
        /// </summary>
        async void Init(object obj)
        {
            await Init();
        }

        /// <summary>
        /// The times start from the planned ones, since the real ones are not set until the
        /// practice is sent.
        /// </summary>
        async Task Init()
        {
            await Run(async () =>
            {
                PracticaEntry practica = await ManagerFactory.SeguimentPractiquesManager.GetPractica(Id);

                // CursId and Dia must be set before GetInstructorList, which takes both.
                CursId = practica.CursId;
                Dia_ = practica.DataIniciPrevista.Date;
                Data = Dia.ToString("dd/MM/yyyy");
                // Example: a practice planned from 09:00 to 13:00 starts with HoraInici 09:00 and
                // HoraFi 13:00, while Data shows only the day as dd/MM/yyyy.
                HoraInici = practica.DataIniciPrevista.TimeOfDay;
                HoraFi = practica.DataFiPrevista.TimeOfDay;
                Tasques = practica.Tasques;
                Observacions = practica.Observacions;
                // Example: a planned start at 10:00 today with the clock at 09:59 gives false, and
                // 10:00 or later gives true; DateTime.Now is local time, so the planned start is
                // compared as local.
                NoEsFutura = practica.DataIniciPrevista <= DateTime.Now;

                var instructors = await ManagerFactory.SeguimentPractiquesManager.GetInstructorList(CursId, Dia);
                Instructors = instructors.Select(instructor => new InstructorItemViewModel(instructor)).ToList();
                // An instructor who is not in that day's list leaves Instructor null.
                Instructor = Instructors.FirstOrDefault(instructor => instructor.Id == practica.AgentInstructorId);
            }, Messages.ERROR_RECUPERAR_DADES, "Pràctica");
        }

        /// <summary>
        /// Instructor.Id is read here, so an instructor must be chosen before saving; Tasques and
        /// Observacions are sent as they stand.
        /// </summary>
        protected override Task<bool> Save(DateTime inici, DateTime fi) =>
            ManagerFactory.SeguimentPractiquesManager.EnviarPractica(Id, Instructor.Id, inici, fi, Tasques, Observacions);

        void Anular(object obj)
        {
            // The filter goes along unchanged, so the cancel page works on the same practice id.
            ServiceFactory.NavigationService.NavigateToPage(Constants.AnularPractica, Constants.EvaluaPractica, Filter, null);
        }

        protected override void OnAppearing(object obj)
        {
        }

        protected override void OnDisappearing(object obj)
        {
        }

        protected override void OnDeviceRotated(object obj)
        {
        }

        protected override void OnBack(object obj)
        {
            ServiceFactory.NavigationService.Back();
        }
    }
}
