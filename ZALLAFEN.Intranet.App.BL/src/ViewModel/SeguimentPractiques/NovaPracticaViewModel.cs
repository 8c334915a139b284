using ZALLAFEN.Intranet.App.BL.Constant;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// Plans a new practice of a course: a day, an instructor with a shift that day, and the start
    /// and end hours inside that shift.
    /// </summary>
    public class NovaPracticaViewModel : PracticaFormViewModel
    {
        DateTime Data_;
        public DateTime Data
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

        List<InstructorItemViewModel> Instructors_;
        /// <summary>
        /// The instructors with a shift on Data; the instructor fields show only when there is one.
        /// </summary>
        public List<InstructorItemViewModel> Instructors
        {
            get { return Instructors_; }
            set
            {
                Instructors_ = value;
                NotifyPropertyChanged("Instructors");
                NotifyPropertyChanged("InstructorVisible");
                NotifyPropertyChanged("InstructorNoVisible");
            }
        }

        public bool InstructorVisible { get { return Instructors != null && Instructors.Count > 0; } }
        public bool InstructorNoVisible { get { return !InstructorVisible; } }

        string Torn_;
        public string Torn
        {
            get { return Torn_; }
            set
            {
                if (Torn_ != value)
                {
                    Torn_ = value;
                    NotifyPropertyChanged("Torn");
                }
            }
        }

        public Command InitCommand { get; set; }

        protected override DateTime Dia => Data.Date;

        protected override Guid? PracticaId => null;

        public NovaPracticaViewModel(Guid cursId)
        {
            CursId = cursId;
            Data = DateTime.Today;

            InitCommand = new Command(Init);

            InitCommand.Execute(null);
        }

        async void Init(object obj)
        {
            await LoadInstructors();
        }

        async Task LoadInstructors()
        {
            await Run(async () =>
            {
                var instructors = await ManagerFactory.SeguimentPractiquesManager.GetInstructorList(CursId, Data);
                Instructor = null;
                Instructors = instructors.Select(instructor => new InstructorItemViewModel(instructor)).ToList();
            }, Messages.ERROR_RECUPERAR_DADES, "Pràctica");
        }

        /// <summary>
        /// The page hands on every change of the instructor picker; a new selection fills in its
        /// shift and proposes the shift's hours.
        /// </summary>
        public Task Instructor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Picker.SelectedItemProperty.PropertyName && (sender as Picker)?.SelectedItem is InstructorItemViewModel instructor)
            {
                Torn = instructor.Torn;
                HoraInici = TimeSpan.FromHours(instructor.HoraIni);
                HoraFi = TimeSpan.FromHours(instructor.HoraFi);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Another day has other shifts, so the instructors are loaded again.
        /// </summary>
        public async Task OnDateSelected(object sender, DateChangedEventArgs e)
        {
            Data = e.NewDate;
            await LoadInstructors();
        }

        protected override string Check() =>
            !Instructor.DinsTorn(HoraInici) || !Instructor.DinsTorn(HoraFi) ? Messages.ERROR_FORA_TORN : null;

        protected override Task<bool> Save(DateTime inici, DateTime fi) =>
            ManagerFactory.SeguimentPractiquesManager.NovaPractica(CursId, Instructor.Id, inici, fi);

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
