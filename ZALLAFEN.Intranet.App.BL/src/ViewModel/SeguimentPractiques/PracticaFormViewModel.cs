using ZALLAFEN.Intranet.App.BL.Constant;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques
{
    /// <summary>
    /// Base of the forms that send a practice of a course: the instructor and the hours, checked
    /// before the practice is saved.
    /// </summary>
    public abstract class PracticaFormViewModel : ContentPageViewModel
    {
        protected Guid CursId { get; set; }

        InstructorItemViewModel Instructor_;
        public InstructorItemViewModel Instructor
        {
            get { return Instructor_; }
            set
            {
                if (Instructor_ != value)
                {
                    Instructor_ = value;
                    NotifyPropertyChanged("Instructor");
                }
            }
        }

        TimeSpan HoraInici_;
        public TimeSpan HoraInici
        {
            get { return HoraInici_; }
            set
            {
                if (HoraInici_ != value)
                {
                    HoraInici_ = value;
                    NotifyPropertyChanged("HoraInici");
                }
            }
        }

        TimeSpan HoraFi_;
        public TimeSpan HoraFi
        {
            get { return HoraFi_; }
            set
            {
                if (HoraFi_ != value)
                {
                    HoraFi_ = value;
                    NotifyPropertyChanged("HoraFi");
                }
            }
        }

        public Command EnviarCommand { get; set; }

        protected PracticaFormViewModel()
        {
            EnviarCommand = new Command(Enviar);
        }

        /// <summary>
        /// The day of the practice.
        /// </summary>
        protected abstract DateTime Dia { get; }

        /// <summary>
        /// The practice sent, or null for a new one.
        /// </summary>
        protected abstract Guid? PracticaId { get; }

        /// <summary>
        /// The form's own check after the instructor and the hours: the message to show, or null.
        /// </summary>
        protected virtual string Check() => null;

        /// <summary>
        /// False when the service does not save it.
        /// </summary>
        protected abstract Task<bool> Save(DateTime inici, DateTime fi);

        /// <summary>
        /// The instructor must be free and the hours not taken in the course; once saved, back.
        /// </summary>
        async void Enviar(object obj)
        {
            string error = Instructor == null ? Messages.ERROR_SENSE_INSTRUCTOR
                : HoraInici >= HoraFi ? Messages.ERROR_INICI_MENOR_FI
                : Check();
            if (error != null)
            {
                await ServiceFactory.DialogService.DisplayAlert("Pràctica", error);
                return;
            }
            await Run(async () =>
            {
                var manager = ManagerFactory.SeguimentPractiquesManager;
                DateTime inici = Dia + HoraInici, fi = Dia + HoraFi;
                if (await manager.CheckInstructorLliure(CursId, Instructor.Id, inici, fi, PracticaId, Instructor.Torn) != true)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", Messages.ERROR_INSTRUCTOR_NO_LLIURE);
                }
                else if (await manager.CheckHoraPracticaNoRepetidaCurs(CursId, Instructor.Id, inici, fi, PracticaId) != true)
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", Messages.ERROR_HORA_REPETIDA);
                }
                else if (await Save(inici, fi))
                {
                    ServiceFactory.NavigationService.Back();
                }
                else
                {
                    await ServiceFactory.DialogService.DisplayAlert("Pràctica", Messages.ERROR_ENVIAR_PRACTICA);
                }
            }, Messages.ERROR_ENVIAR_PRACTICA, "Pràctica");
        }
    }
}
