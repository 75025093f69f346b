/*
 * Pairs a display text with a value, both kept as strings.
 */
namespace QuanoTra.Models
{
    public class StageListModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
