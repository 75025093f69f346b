using Xamarin.Forms;
namespace HtmlImage
{
    /// <summary>
    /// A label whose Text is HTML (a question with its formatting and images), shown as HTML.
    /// </summary>
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
            TextType = TextType.Html;
        }
    }
}
