/*
 * Page that shows items in a list view with a code-built row template, bound to a view model that
 * is told each time the page appears.
 */
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamCource : ContentPage
    {
        AllCourceExameViewModel _viewModel;
        public ExamCource()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates ItemsListView; CreateCourseView is
            // called once per row.
            ItemsListView.ItemTemplate = new DataTemplate(CreateCourseView);
            BindingContext = _viewModel = new AllCourceExameViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
