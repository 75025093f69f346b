using System;
using QuanoTra.Models;

namespace xamarinchatsr.Models
{
    /// <summary>
    /// One message of the stage's group chat. The server sends its author as TblApplicationUser;
    /// the app copies the name and image into UserName and UserImage, and sets ChatImage from
    /// MessageType.
    /// </summary>
    public class TblChatStage
    {
        public int ChatStageID { get; set; }
        public int StageID { get; set; }
        public string FromID { get; set; }
        public string UserName { get; set; }
        public string UserImage { get; set; }
        public string ChatMessage { get; set; }
        public string ChatAudio { get; set; }
        public string MessageType { get; set; }
        public string ChatUrl { get; set; }
        public string ChatImage { get; set; }
        public bool TeacherMessage { get; set; }
        public DateTime ChatDate { get; set; }
        public string SettingChatStage { get; set; }
        public TblApplicationUser TblApplicationUser { get; set; }
    }
}
