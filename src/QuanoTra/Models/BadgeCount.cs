/*
 * Holds a notification count for a badge, kept as a string.
 */
namespace QuanoTra.Models
{
    public class BadgeCount
    {
        public string NotifyCount { get; set; }
    }
}
