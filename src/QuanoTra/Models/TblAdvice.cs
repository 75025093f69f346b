/*
 * Holds an advice entry's id, its name and a visibility flag, with the flag kept as a string.
 */
namespace QuanoTra.Models
{
    public class TblAdvice
    {
        public int AdviceID { get; set; }
        public string AdviceName { get; set; }
        public string AdviceVisible { get; set; }
    }
}
