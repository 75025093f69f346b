/*
 * Holds a title, a text body and an image URL, all as strings.
 */
namespace QuanoTra.Models
{
  public  class OnboardingModel
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string ImageUrl { get; set; }
    }
}
