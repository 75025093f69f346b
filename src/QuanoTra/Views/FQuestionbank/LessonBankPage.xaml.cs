/*
 * Xamarin.Forms page that builds a lesson-bank view model for one unit ID, binds it as the page's
 * data, and forwards each appearing event to it.
 */
using QuanoTra.ViewModel;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FQuestionbank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LessonBankPage : ContentPage
    {
        AllLessonBankViewModel _viewModel;
        public LessonBankPage(int UnitID)
        {
            InitializeComponent();
            

            // One instance serves as both the binding context and the field, so later OnAppearing
            // calls reach the object the XAML binds to.
            BindingContext = _viewModel = new AllLessonBankViewModel( UnitID);

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();

        }
    }
}
