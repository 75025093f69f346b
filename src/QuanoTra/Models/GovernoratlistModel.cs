/*
 * Pairs a display text with a value, both kept as strings.
 */
namespace QuanoTra.Models
{
    public class GovernoratlistModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
