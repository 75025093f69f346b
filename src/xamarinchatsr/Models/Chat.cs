using System;
using Xamarin.Forms;

namespace xamarinchatsr.Models
{
    /// <summary>
    /// One message of the private chat with the teacher. TeacherMessage tells the teacher's
    /// messages from the student's own.
    /// </summary>
    public class Chat
    {
        public int ChatStudentID { get; set; }
        public string ChatMessage { get; set; }
        public bool TeacherMessage { get; set; }
        public DateTime ChatDate { get; set; }
        public string ChatUrl { get; set; }
        public string ChatAudio { get; set; }
        public string MessageType { get; set; }
        public string FromID { get; set; }
        public string ToID { get; set; }
        public Color ImageBackgroundColor { get; set; }
        public bool AllowFullscreen { get; set; }
    }
}
