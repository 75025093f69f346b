using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    /// <summary>
    /// Shows a lecture file or notebook page (a PDF link) inside the app.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PDFViewer : ContentPage
    {
        public PDFViewer(string url, string title)
        {
            InitializeComponent();
            Title = lblTitle.Text = title;
            PdfView.Source = url;
        }
    }
}
