/*
 * Page for answering a question bank entry for one unit and lesson: it builds a view model from
 * the two IDs and binds to it. Four tap handlers each find the item whose QuestionID equals the
 * view model's QustionID, copy the tapped choice's text into ResultQuestin, and mark that choice
 * OrangeRed and the other three White, so one choice is highlighted at a time.
 */
using QuanoTra.ViewModel;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.QustionBank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewQustionBankPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor; every tap handler reads and writes through it.
        /// </summary>
        NewQuestionBankViewModel _viewmodel;

        public NewQustionBankPage(int UnitID, int LessonID)
        {
            InitializeComponent();

            // The same instance serves as the binding context, so property changes made by the
            // handlers reach the bound XAML.
            BindingContext = _viewmodel = new NewQuestionBankViewModel(UnitID, LessonID);

        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Requires an item matching QustionID; otherwise item is null and reading its choice
            // throws.
            var item = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);
            _viewmodel.ResultQuestin = item.QuestionChoice1;
            // Choice 1 is shown as the selection.
            _viewmodel.Choice1Color = Color.OrangeRed;
            _viewmodel.Choice2Color = Color.White;
            _viewmodel.Choice3Color = Color.White;
            _viewmodel.Choice4Color = Color.White;

        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var item = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);
            _viewmodel.ResultQuestin = item.QuestionChoice2;
            // Same pattern for choice 2.
            _viewmodel.Choice1Color = Color.White;
            _viewmodel.Choice2Color = Color.OrangeRed;
            _viewmodel.Choice3Color = Color.White;
            _viewmodel.Choice4Color = Color.White;
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var item = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);
            _viewmodel.ResultQuestin = item.QuestionChoice3;
            _viewmodel.Choice1Color = Color.White;
            _viewmodel.Choice2Color = Color.White;
            _viewmodel.Choice3Color = Color.OrangeRed;
            _viewmodel.Choice4Color = Color.White;
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Choice 4 gets the highlight and the others are reset.
            var item = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);
            _viewmodel.ResultQuestin = item.QuestionChoice4;
            _viewmodel.Choice1Color = Color.White;
            _viewmodel.Choice2Color = Color.White;
            _viewmodel.Choice3Color = Color.White;
            _viewmodel.Choice4Color = Color.OrangeRed;
        }

        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            var item = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);

        }
    }
}
