/*
 * Xamarin.Forms page for answering one exam, whose list rows come from LoadQuestionTemplate and
 * whose bindings use a view model built from the exam's id and name.
 */
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnswerExamPage : ContentPage
    {
        private DetailsExameAnswerViewModel _viewmodel;
        public AnswerExamPage(int ExameID, string ExamName)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates ItemsListView from the XAML.
            ItemsListView.ItemTemplate = new DataTemplate(LoadQuestionTemplate);
            BindingContext = _viewmodel = new DetailsExameAnswerViewModel(ExameID, ExamName);
        }
    }
}
