/*
 * Shows the answers for one unit's lesson and opens a question's video on request. The constructor
 * builds the view model from the unit and lesson IDs and binds it to the page. The button handler
 * takes the question whose ID matches the view model's QustionID and, when its comment is the
 * video marker, pushes a player page chosen by the stored device platform and the question's
 * server flag.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using Xam.Forms.VideoPlayer.Samples;
using QuanoTra.Models;
using QuanoTra.ViewModel;

namespace QuanoTra.Views.FQuestionbank
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnswerQuestionBankPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor; the handlers read Items and QustionID from it.
        /// </summary>
        AnswerQuestionBankViewModel _viewmodel;
        public AnswerQuestionBankPage(int UnitID, int LessonID)
        {
            InitializeComponent();
            BindingContext = _viewmodel = new AnswerQuestionBankViewModel(UnitID, LessonID);




        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            var question = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);



        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            var question = _viewmodel.Items.FirstOrDefault(x => x.QuestionID == _viewmodel.QustionID);
            if (question.QuestionComment == "فيديو")
            {
                // On iOS the server flag is not checked, so VedioShowPage always gets the detail.
                if (Preferences.Get("DeviInfo", string.Empty) == "iOS")
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new FVedios.VedioShowPage(question.QuestionCommentDetail));

                }

                else
                {

                    // This is an exact string match, so a flag of "True" or "1" also goes to
                    // VedioShowPage.
                    if (question.LectureVideoServer == "true")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PlayVideoPage(question.QuestionCommentDetail));

                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new FVedios.VedioShowPage(question.QuestionCommentDetail));

                    }




                }
            }







        }
    }
}
