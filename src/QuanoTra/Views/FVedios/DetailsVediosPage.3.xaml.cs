using QuanoTra.ViewModel;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsVediosPage : ContentPage
    {

    }

}
