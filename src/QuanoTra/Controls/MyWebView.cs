using Xamarin.Forms;
namespace QuanoTra.Controls
{
    /// <summary>
    /// The web view that shows a question's HTML (its source comes from HtmlSourceConverter).
    /// </summary>
    public class MyWebView : WebView
    {
    }
}
