/*
 * One entry of a notebook, linked by NoteBookID, with a name, link and visibility string.
 */
namespace QuanoTra.Models
{ 
   public class TblNoteBookDetail
    {
        public int NoteBookDetailID { get; set; }
        public int NoteBookID { get; set; }
        public string NoteBookDetailName { get; set; }
        public string NoteBookDetailLink { get; set; }
        public string NoteBookDetailVisible { get; set; }
    }
}
