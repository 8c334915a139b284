/*
 * Plain options object pairing an int Id with a Read flag.
 */
namespace ZALLAFEN.Intranet.App.BL.Model
{
    public class NotificationDetailOptions
    {
        public int Id { get; set; }
        public bool Read { get; set; }
    }
}
