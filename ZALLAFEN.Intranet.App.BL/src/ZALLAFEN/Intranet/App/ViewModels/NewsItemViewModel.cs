namespace ZALLAFEN.Intranet.App.ViewModels
{
    using System.ComponentModel;
    using Xamarin.Forms;
    using ZALLAFEN.Intranet.App.BL.Utils;
    using ZALLAFEN.Intranet.App.Models;

    /// <summary>
    /// Row model for one news item. It shows the short text first; OnMoreInfoCommand switches to
    /// the full text and back, raising PropertyChanged for Description and IconMoreInfo.
    /// </summary>
    public class NewsItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private News News { get; set; }

        private bool Expanded { get; set; }

        public Command OnMoreInfoCommand { get; set; }

        public NewsItemViewModel(News news)
        {
            News = news;
            // The service sends the age of the item as text ("Avui", "Ahir"...); the date stands in
            // when it does not.
            Data = string.IsNullOrEmpty(news.Days) ? TextUtility.DateToString(news.PublicationDate) : news.Days;
            OnMoreInfoCommand = new Command(OnMoreInfo);
        }

        public int Id => News.Id;
        public string Title => News.Title;
        public string Data { get; }
        public bool HasImage => News.HasPicture;
        public string Url => string.Format("{0}/{1}/News/Picture?id={2}", Constants.Url, Constants.WsRelativePath, News.Id);
        public bool HasDocument => News.HasDocument;
        public string Link => News.Link;
        public string DocumentName => News.DocumentName;

        public string Description => Expanded ? News.DescriptionFull : News.DescriptionShort;
        public bool HasDescription => !string.IsNullOrEmpty(Description);
        public bool HasMoreInfo => !string.IsNullOrEmpty(News.DescriptionFull) && News.DescriptionFull != News.DescriptionShort;
        public string IconMoreInfo => Expanded ? "ic_minus.png" : "ic_plus.png";

        private void OnMoreInfo()
        {
            Expanded = !Expanded;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Description"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasDescription"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IconMoreInfo"));
        }
    }
}
