/*
 * Student notification whose count, ID and date are all strings, so ordering or arithmetic needs
 * parsing.
 */
namespace QuanoTra.Models
{
   public class TblNotifyStudent
    {
        public int NotificationID { get; set; }
        public string NotifyCount { get; set; }
        public string NotifyID { get; set; }
        public string NotifyTitle { get; set; }
        public string NotifyMessage { get; set; }
        public string NotifyDate { get; set; }
    }
}
