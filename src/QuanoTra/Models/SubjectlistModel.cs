namespace QuanoTra.Models
{
    /// <summary>
    /// Picker entry for a subject, with text shown and value kept as a string.
    /// </summary>
    public class SubjectlistModel
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
