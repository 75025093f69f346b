using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FVedios
{
    /// <summary>
    /// One lecture video row of DetailsVediosPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsVediosItem : ContentView
    {
        public DetailsVediosItem()
        {
            InitializeComponent();
        }
    }
}
