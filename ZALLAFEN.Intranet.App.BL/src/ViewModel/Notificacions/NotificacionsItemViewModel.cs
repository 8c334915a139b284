using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.BL.ViewModel.Notificacions
{
    /// <summary>
    /// One row of the notifications list; the circle is blue with a closed envelope until the
    /// notification is read.
    /// </summary>
    public class NotificacionsItemViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Data { get; set; }
        public bool Read { get; set; }

        public Color EstatColor => Read ? Color.FromHex("#CDD1DA") : Color.FromHex("#00A9E0");
        public string EstatIcon => Read ? "ic_sobre_obert_blanc.png" : "ic_sobre_tancat_blanc.png";
    }
}
