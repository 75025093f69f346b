/*
 * Code-behind for a lecture exam page. The constructor builds a LectureExameViewModel from the
 * lecture id and name, makes it the binding context, and sets how each question row in
 * ItemsListView is built. Four tap handlers each record one of four choices for the question bound
 * to the tapped Grid. They count a question as answered only on its first pick, then mark the
 * chosen option OrangeRed and the rest White on the matching entry in the view model's Items.
 * Leaving the page sets the view model's Left flag, and cancel clears its Visible flag.
 */
using QuanoTra.Models;
using QuanoTra.ViewModel;
using System;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LectureExamPage : ContentPage
    {
        /// <summary>
        /// Held so the event handlers can update the same view model that serves as BindingContext.
        /// </summary>
        LectureExameViewModel _viewmodel;
        public LectureExamPage(int LectureID, string LectureName)
        {
            InitializeComponent();
            BindingContext = _viewmodel = new LectureExameViewModel(LectureID, LectureName);
            // Each row of ItemsListView is built by CreateQuestionView rather than by a template
            // defined in XAML.
            ItemsListView.ItemTemplate = new DataTemplate(CreateQuestionView);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The view model is told the page has been left; what it does with Left is decided
            // there.
            _viewmodel.Left = true;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped Grid's BindingContext is taken to be the question of its row; any other
            // type makes this cast throw.
            TblLectureExamQuestion Question = (TblLectureExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                // A ResultQuestin of 0 marks an unanswered question, so resultcount grows once per
                // question. Tapping choice 1 and then choice 3 on one question adds 1, not 2.
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice1;

                // The answer and colours are written to the Items entry with the same
                // LectureExamQuestionID, which may be a different object from the bound Question.
                TblLectureExamQuestion selectedItem = _viewmodel.Items.FirstOrDefault(x => x.LectureExamQuestionID == Question.LectureExamQuestionID);
                selectedItem.ResultQuestin = Question.QuestionChoice1;
                // Exactly one choice is OrangeRed at a time, so a new pick clears the colour of
                // the earlier one.
                selectedItem.Choice1Color = Color.OrangeRed;
                selectedItem.Choice2Color = Color.White;
                selectedItem.Choice3Color = Color.White;
                selectedItem.Choice4Color = Color.White;
            }
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Same steps as the choice 1 handler, but it records QuestionChoice2 and highlights
            // the second option.
            TblLectureExamQuestion Question = (TblLectureExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice2;

                TblLectureExamQuestion selectedItem = _viewmodel.Items.FirstOrDefault(x => x.LectureExamQuestionID == Question.LectureExamQuestionID);
                selectedItem.ResultQuestin = Question.QuestionChoice2;
                selectedItem.Choice1Color = Color.White;
                selectedItem.Choice2Color = Color.OrangeRed;
                selectedItem.Choice3Color = Color.White;
                selectedItem.Choice4Color = Color.White;
            }
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            // Same steps again, for QuestionChoice3 and the third option.
            TblLectureExamQuestion Question = (TblLectureExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice3;

                TblLectureExamQuestion selectedItem = _viewmodel.Items.FirstOrDefault(x => x.LectureExamQuestionID == Question.LectureExamQuestionID);
                selectedItem.ResultQuestin = Question.QuestionChoice3;
                selectedItem.Choice1Color = Color.White;
                selectedItem.Choice2Color = Color.White;
                selectedItem.Choice3Color = Color.OrangeRed;
                selectedItem.Choice4Color = Color.White;
            }
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            // Same steps again, for QuestionChoice4 and the fourth option.
            TblLectureExamQuestion Question = (TblLectureExamQuestion)(sender as Grid).BindingContext;
            if (Question != null)
            {
                if (Question.ResultQuestin == 0)
                    _viewmodel.resultcount++;
                Question.ResultQuestin = Question.QuestionChoice4;

                TblLectureExamQuestion selectedItem = _viewmodel.Items.FirstOrDefault(x => x.LectureExamQuestionID == Question.LectureExamQuestionID);
                selectedItem.ResultQuestin = Question.QuestionChoice4;
                selectedItem.Choice1Color = Color.White;
                selectedItem.Choice2Color = Color.White;
                selectedItem.Choice3Color = Color.White;
                selectedItem.Choice4Color = Color.OrangeRed;

            }

        }

        private void BtnOk_Clicked(object sender, EventArgs e)
        {

        }

        private void BtnCancel_Clicked(object sender, EventArgs e)
        {
            // Cancel only sets Visible to false on the view model and leaves the recorded answers
            // unchanged.
            _viewmodel.Visible = false;

        }
    }
}
