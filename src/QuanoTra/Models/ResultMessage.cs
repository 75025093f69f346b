/*
 * One static message string shared by all code in the process; each assignment replaces it for
 * every reader.
 */
namespace QuanoTra.Models
{
    public static class ResultMessage
    {
        public static string Message { get; set; }
    }
}
