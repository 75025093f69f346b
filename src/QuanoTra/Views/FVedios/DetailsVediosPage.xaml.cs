/*
 * Page that builds a DetailVediosViewModel from the lecture and course IDs, binds to it, and
 * passes each appearance of the page on to it.
 */
using MyCoffeeApp.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using QuanoTra.ViewModel;
using Rg.Plugins.Popup.Services;

namespace QuanoTra.Views.FVedios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsVediosPage : ContentPage
    {


        private DetailVediosViewModel _viewModel;
        LectureExameViewModel vw = new LectureExameViewModel(0, "");
        public DetailsVediosPage(int LectureID , int CourseID)
        {
            InitializeComponent();
            // One instance is both the binding context and the field, so OnAppearing reaches the
            // same object the XAML binds to.
            BindingContext =  _viewModel = new DetailVediosViewModel( LectureID , CourseID );


        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }


   
    }
}
