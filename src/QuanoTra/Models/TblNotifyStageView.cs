/*
 * Records that a user, by string ID, viewed a stage notification.
 */
namespace QuanoTra.Models
{
    public class TblNotifyStageView
    {
        public int NotifyStageViewID { get; set; }
        public int NotifyStageID { get; set; }
        public string UserID { get; set; }
    }
}
