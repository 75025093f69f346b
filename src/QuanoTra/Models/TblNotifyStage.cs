/*
 * Notification for a stage, identified by StageID, with a title, message, date and visibility
 * string.
 */
using System;

namespace QuanoTra.Models
{
   public class TblNotifyStage
    {
        public int NotifyStageID { get; set; }
        public int StageID { get; set; }
        public string NotifyStageTitle { get; set; }
        public string NotifyMessage { get; set; }
        public DateTime NotifyStageDate { get; set; }
        public string NotifyStageVisible { get; set; }

    }
}
