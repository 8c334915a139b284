/*
 * Wraps one Enquestes survey record for display. The constructor copies its title and URL, and
 * formats its start and end dates as dd/MM/yyyy strings in Catalan culture. These are exposed
 * through Title, Link, Data and DataClose, each of which raises PropertyChanged only when its
 * value actually changes. The raw values are also kept in private fields.
 */
namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using Xamarin.Forms;
    using ZALLAFEN.Intranet.App.Models;
    using ZALLAFEN.Intranet.App.BL.Manager;
    using ZALLAFEN.Intranet.App.BL.ViewModel;

    public class EnquestesItemViewModel: INotifyPropertyChanged
    {
        public string DocumentName { get; set; }

        /// <summary>
        /// Each read creates a new EnquestesManager bound to a fixed base address; no instance is
        /// cached or shared between reads.
        /// </summary>
        public EnquestesManager EnquestesManager
        {
            get
            {
                return new EnquestesManager("https://api.intranet.example:8443");
            }
        }

        /// <summary>
        /// Static and public, so one culture object is shared by every item, and reassigning it
        /// changes the formatting of items built afterwards.
        /// </summary>
        public static CultureInfo Culture = new CultureInfo("ca-ES");

        private string Name { get; set; }

        private string Url { get; set; }

        /// <summary>
        /// Raw start and end dates kept alongside the formatted strings; they are assigned only in
        /// the constructor.
        /// </summary>
        private DateTime dataInici { get; set; }

        private DateTime dataFi { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private string Title_
        {
            get;
            set;
        }

        private string DataClose_ 
        {
            get;
            set;
        }

        private string Data_
        {
            get;
            set;
        }

        private string Link_
        {
            get;
            set;
        }

        public Command OnMoreInfoCommand 
        { 
            get; 
            set; 
        }


        public EnquestesItemViewModel(Enquestes enq)
        {
            Url = enq.URL;
            Name = enq.Title;
            dataInici = enq.DataIni;
            dataFi = enq.DataFi;

            // For example, a DataIni of 5 March 2021 becomes "05/03/2021". The fixed pattern keeps
            // day-first order whatever the device culture.
            Data = enq.DataIni.ToString("dd/MM/yyyy", Culture);
            DataClose = enq.DataFi.ToString("dd/MM/yyyy", Culture);
            // Going through the public setters here raises no event, because no handler can be
            // subscribed while the constructor runs.
            Title = Name;
            Link = Url;     

        }

        public string Title
        {
            get
            {
                return this.Title_;
            }

            set
            {                
                // Equal strings skip the notice, so assigning the same title again does not
                // refresh bindings; the other three setters follow the same rule.
                if (this.Title_ != value)
                {                    
                    this.Title_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                    }
                }
            }
        }

        public string DataClose
        {
            get
            {
                return this.DataClose_;
            }

            set
            {
                if (this.DataClose_ != value)
                {
                    this.DataClose_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("DataClose"));
                    }
                }
            }
        }

        public string Data
        {
            get
            {
                return this.Data_;
            }

            set
            {
                if (this.Data_ != value)
                {
                    this.Data_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Data"));
                    }
                }
            }
        }

        public string Link
        {
            get
            {
                return this.Link_;
            }

            // Link holds the raw survey URL copied from the record, not a reformatted value.
            set
            {
                if (this.Link_ != value)
                {
                    this.Link_ = value;
                    if (null != this.PropertyChanged)
                    {
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Link"));
                    }
                }
            }
        }


    }
}
