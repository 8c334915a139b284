/*
 * Describes one side-menu entry. The arrow icon, the background colour and the notification badges
 * are all derived from the group and submenu flags and from Name.
 */
using ZALLAFEN.Intranet.App.BL.Contants;
using ZALLAFEN.Intranet.App.BL.Utils;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.ViewModels
{
    public class MenuOptionViewModel
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public int RotationArrow { get; set; }
        /// <summary>
        /// Only group headers get the down-arrow image. Other entries get an empty name.
        /// </summary>
        public string IconArrow => IsGroup ? "ic_arrowdowngrey.png" : "";
        public bool IsSubMenu { get; set; }
        /// <summary>
        /// Submenu entries use the soft grey colour, and all other entries use white.
        /// </summary>
        public Color BackgroundColor => IsSubMenu ? Color.FromHex(Colors.SoftGray) : Color.FromHex(Colors.White);
        public bool IsGroup { get; set; }
        public string Group { get; set; }
        /// <summary>
        /// Both badge flags match Name against titles in Constants, so changing the text of those
        /// titles changes which entries show a badge.
        /// </summary>
        public bool ShowNotificacions => Name == Constants.Notificacions;
        public bool ShowAvisos => Name == Constants.Avisos;
        public bool ShowNotificacionsOrAvisos => ShowNotificacions || ShowAvisos;
        public bool Visible { get; set; }
    }
}
