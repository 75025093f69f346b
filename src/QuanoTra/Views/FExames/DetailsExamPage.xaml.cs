using QuanoTra.Models;
using QuanoTra.ViewModel;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;
namespace QuanoTra.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    /// <summary>
    /// Class DetailsExamPage.
    /// Implements the <see cref="Xamarin.Forms.ContentPage" />
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    public partial class DetailsExamPage : ContentPage
    {
        /// <summary>
        /// The viewmodel
        /// </summary>
        private DetailsExameViewModel _viewmodel;
        /// <summary>
        /// Initializes a new instance of the <see cref="DetailsExamPage"/> class.
        /// </summary>
        /// <param name="ExameID">The exame identifier.</param>
        /// <param name="AnswerShow">The answer show.</param>
        /// <param name="ExamName">Name of the exam.</param>
        public DetailsExamPage(int ExameID, string AnswerShow, string ExamName)
        {
            InitializeComponent();
            // The page keeps the instance it binds to, so the tap handlers change the same data
            // the view shows.
            BindingContext = _viewmodel = new DetailsExameViewModel(ExameID, AnswerShow, ExamName);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _viewmodel.Left = true;
        }
        /// <summary>
        /// Handles the Tapped event of the TapGestureRecognizer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            // This handler must be attached to a Grid whose BindingContext is a TblExamQuestion;
            // any other sender or context type throws here.
            var Question = (TblExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                // A question is counted only on its first answer, while ResultQuestin is still 0.
                // Switching to another choice later leaves resultcount unchanged. This check must
                // run before the next line sets a value.
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                // The answer is written both to the bound question and to its entry in Items,
                // which may be the same object.
                Question.ResultQuestin = Question.QuestionChoice1;
                // Precondition: Items holds an entry with this ExamQuestionID. The lines below use
                // the result without a null check.
                var seletedItems = _viewmodel.Items.FirstOrDefault(x => x.ExamQuestionID == Question.ExamQuestionID);
                seletedItems.ResultQuestin = Question.QuestionChoice1;
                // Exactly one choice is OrangeRed. The other three are reset to White so a changed
                // answer drops the old highlight.
                seletedItems.Choice1Color = Color.OrangeRed;
                seletedItems.Choice2Color = Color.White;
                seletedItems.Choice3Color = Color.White;
                seletedItems.Choice4Color = Color.White;
            }
        }
        /// <summary>
        /// Handles the Tapped_1 event of the TapGestureRecognizer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var Question = (TblExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                // Same rule as choice 1: count only if unanswered, and check before assigning.
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice2;
                var seletedItems = _viewmodel.Items.FirstOrDefault(x => x.ExamQuestionID == Question.ExamQuestionID);
                seletedItems.ResultQuestin = Question.QuestionChoice2;
                seletedItems.Choice1Color = Color.White;
                // Only choice 2 is highlighted; the rest go back to White.
                seletedItems.Choice2Color = Color.OrangeRed;
                seletedItems.Choice3Color = Color.White;
                seletedItems.Choice4Color = Color.White;

            }
        }
        /// <summary>
        /// Handles the Tapped_2 event of the TapGestureRecognizer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var Question = (TblExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                // Same rule as choice 1: count only if unanswered, and check before assigning.
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice3;
                var seletedItems = _viewmodel.Items.FirstOrDefault(x => x.ExamQuestionID == Question.ExamQuestionID);
                seletedItems.ResultQuestin = Question.QuestionChoice3;
                seletedItems.Choice1Color = Color.White;
                seletedItems.Choice2Color = Color.White;
                seletedItems.Choice3Color = Color.OrangeRed;
                seletedItems.Choice4Color = Color.White;
            }
        }
        /// <summary>
        /// Handles the Tapped_3 event of the TapGestureRecognizer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            var Question = (TblExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                // Same rule as choice 1: count only if unanswered, and check before assigning.
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice4;
                var seletedItems = _viewmodel.Items.FirstOrDefault(x => x.ExamQuestionID == Question.ExamQuestionID);
                seletedItems.ResultQuestin = Question.QuestionChoice4;
                seletedItems.Choice1Color = Color.White;
                seletedItems.Choice2Color = Color.White;
                seletedItems.Choice3Color = Color.White;
                seletedItems.Choice4Color = Color.OrangeRed;
            }
        }

        /// <summary>
        /// Handles the Clicked event of the BtnOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnOk_Clicked(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Handles the Clicked event of the BtnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // Dismissing only clears Visible; recorded answers and resultcount stay as they are.
            _viewmodel.Visible = false;
        }
    }
}
