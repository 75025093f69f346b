namespace xamarinchatsr.Models
{
    /// <summary>
    /// One unread message of the stage's group chat, as the notification request lists them.
    /// </summary>
    public class ChatStageCount
    {
    }
}
