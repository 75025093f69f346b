/*
 * Xamarin.Forms page that creates its own AllQuestionBankViewModel as binding context and passes
 * each appearance on to that view model.
 */
using QuanoTra.Services;
using QuanoTra.ViewModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.QustionBank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllQustionBankPage : ContentPage
    {
        private AllQuestionBankViewModel _viewModel;
        public AllQustionBankPage()
        {
            InitializeComponent();
            // One instance serves as both binding context and field, so OnAppearing reaches the
            // bound view model.
            BindingContext = _viewModel = new AllQuestionBankViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
