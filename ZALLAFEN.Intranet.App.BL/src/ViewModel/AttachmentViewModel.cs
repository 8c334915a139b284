/*
 * Represents one attachment for data binding, built either from a FileData (Data set, Id null,
 * Deletable true) or from a file name and Id (Data null, Deletable false). FileName and Deletable
 * raise PropertyChanged only when the assigned value differs. Constructors assign through these
 * properties, but no handler can be attached yet, so nothing is raised then.
 */
using ZALLAFEN.Intranet.App.BL.Service;
using System.ComponentModel;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    public class AttachmentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public FileData Data { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Public backing value; assigning it directly skips the change notification.
        /// </summary>
        public string FileName_ { get; set; }
        public string FileName
        {
            get
            {
                return this.FileName_;
            }

            set
            {
                if (this.FileName_ != value)
                {
                    this.FileName_ = value;
                    if (PropertyChanged != null)
                    {
                        // The name passed must match the property name, or bound views won't
                        // refresh.
                        PropertyChanged(this, new PropertyChangedEventArgs("FileName"));
                    }
                }
            }
        }

        public bool Deletable_ { get; set; }
        public bool Deletable
        {
            get
            {
                return this.Deletable_;
            }

            set
            {
                if (this.Deletable_ != value)
                {
                    this.Deletable_ = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Deletable"));
                    }
                }
            }
        }

        public string IdAccio { get; set; }

        /// <summary>
        /// Passing null throws when reading file.FileName.
        /// </summary>
        public AttachmentViewModel(FileData file)
        {
            this.FileName = file.FileName;
            this.Data = file;
            this.Deletable = true;
        }

        public AttachmentViewModel(string filename, string id)
        {
            this.Id = id;
            this.FileName = filename;
            this.Deletable = false;
        }

        /// <summary>
        /// Same as the two-argument form, plus IdAccio.
        /// </summary>
        public AttachmentViewModel(string filename, string id, string idAccio)
        {
            this.Id = id;
            this.FileName = filename;
            this.Deletable = false;
            this.IdAccio = idAccio;
        }
    }
}
