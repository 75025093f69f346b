namespace QuanoTra.Models
{
    /// <summary>
    /// One picture of the home page carousel.
    /// </summary>
    public class CaruselMain
    {
        public string ImageUrl { get; set; }
    }
}
