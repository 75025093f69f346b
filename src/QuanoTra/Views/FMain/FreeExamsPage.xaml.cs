/*
 * Page that creates one view model when constructed, binds it as its context, and forwards each
 * appearance to it.
 */
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FreeExamsPage : ContentPage
    {
        AllExameFreeViewModel _viewModel;
        public FreeExamsPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new AllExameFreeViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called after the base handler, and again every time the page reappears, not only the
            // first time.
            _viewModel.OnAppearing();
        }
    }
}
