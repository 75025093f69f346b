/*
 * Shows a compiled XAML page for one lecture's exam answers, with its bindings backed by a view
 * model built from the lecture ID.
 */
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LectureAnswerExamPage : ContentPage
    {
        LectureExameAnswerViewModel _viewmodel;
        public LectureAnswerExamPage(int LectureID)
        {
            InitializeComponent();
            // The same view model instance is both the binding context and the field.
            BindingContext = _viewmodel = new LectureExameAnswerViewModel(LectureID);
        }
    }
}
