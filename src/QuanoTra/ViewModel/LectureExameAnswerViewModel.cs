/*
 * Shows a student's marked exam answers for one lecture and totals the result. The LectureID
 * constructor stores the ID and starts GetLoade, which shows a loading popup and fetches the
 * stored answers. It colours each question's correct choice green and a differing chosen choice
 * red, copies every row into Items, and then sets QustionCount, AnswerRight and wronganswer.
 * Tapping a row's comment can open its explanation video, and ExamVideoCommand opens the exam-wide
 * video kept in ExamVideo. The parameterless constructor builds the same commands and an empty
 * Items but loads nothing.
 */
using MyCoffeeApp;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using QuanoTra.Views.FExames;
using QuanoTra.Views.FVedios;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.Forms.VideoPlayer.Samples;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class LectureExameAnswerViewModel : BaseViewModel
    {
        #region ViewBuilder
        /// <summary>
        /// answers backs Items. GlobalLectureID is the lecture whose answers GetLoade requests, and
        /// it stays 0 with the parameterless constructor.
        /// </summary>
        private ObservableCollection<TblLectureExamAnswer> answers;
        private int GlobalLectureID;

        public ObservableCollection<TblLectureExamAnswer> Items
        {
            get => answers;
            set
            {
                // Compares against the current Items through its getter, so assigning the same
                // collection raises no change.
                if (Equals(Items, value))
                    return;
                answers = value;
                OnPropertyChanged();
            }
        }
        public Command<TblLectureExamAnswer> ItemsTapped { get; }
        public Command<TblLectureExamAnswer> CommentItemsTapped { get; }
        private async void OnItemSelected(TblLectureExamAnswer item)
        {
             try
            {
                if (item == null)
                    return;

            }
            catch (Exception ex)
            {
                await DisplayAlert("", ex.ToString(), "ok");
            }

        }
        /// <summary>
        /// Acts only when QuestionComment equals the fixed text compared below; any other comment
        /// does nothing. On iOS, read from the "DeviInfo" preference, it always opens
        /// VedioShowPage. Elsewhere a LectureVideoServer of exactly "true" opens PlayVideoPage and
        /// anything else opens VedioShowPage, each given QuestionCommentDetail as its argument.
        /// </summary>
        private async void OnCommentItemSelected(TblLectureExamAnswer item)
        {
            try
            {
                if (item == null)
                    return;
                if (item.QuestionComment == "فيديو")
                {
                    if (Preferences.Get("DeviInfo", string.Empty) == "iOS")
                    {
                        await App.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.QuestionCommentDetail));
                    }
                    else
                    {
                        if (item.LectureVideoServer == "true")
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new PlayVideoPage(item.QuestionCommentDetail));
                        }
                        else
                        {
                            await App.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.QuestionCommentDetail));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The full exception text, stack included, goes to the alert, so a failed page
                // push is visible to the user instead of ending the tap silently.
                await DisplayAlert("", ex.ToString(), "ok");
            }

        }
        /// <summary>
        /// The three totals are written once, after every row is processed, so the view sees the
        /// final numbers and never a running count.
        /// </summary>
        private int _QustionCount;
        public int QustionCount
        {
            get { return _QustionCount; }
            set
            {
                if (_QustionCount == value)
                    return;
                SetProperty(ref _QustionCount, value);
            }
        }
        private int _AnswerRight;
        public int AnswerRight
        {
            get { return _AnswerRight; }
            set
            {
                if (_AnswerRight == value)
                    return;
                SetProperty(ref _AnswerRight, value);
            }
        }
        private int _wronganswer;
        public int wronganswer
        {
            get { return _wronganswer; }
            set
            {
                if (_wronganswer == value)
                    return;
                SetProperty(ref _wronganswer, value);
            }
        }

        /// <summary>
        /// Items is created before GetLoade starts because the load clears and fills it. GetLoade
        /// is not awaited, so the constructor returns at once and Items and the totals fill in when
        /// the fetch completes.
        /// </summary>
        public LectureExameAnswerViewModel(int LectureID)
        {
            this.GlobalLectureID = LectureID;
            ItemsTapped = new Command<TblLectureExamAnswer>(OnItemSelected);
            CommentItemsTapped = new Command<TblLectureExamAnswer>(OnCommentItemSelected);
            Items = new ObservableCollection<TblLectureExamAnswer>();
            GetLoade();
        }

        public LectureExameAnswerViewModel()
        {
            ItemsTapped = new Command<TblLectureExamAnswer>(OnItemSelected);
            CommentItemsTapped = new Command<TblLectureExamAnswer>(OnCommentItemSelected);
            Items = new ObservableCollection<TblLectureExamAnswer>();
        }


        /// <summary>
        /// Rows are numbered, given their platform view flags and coloured in one pass, while
        /// resultAnswer counts the matches.
        /// </summary>
        private async Task GetLoade()
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                var response = await ApiService.GetLectureExamStudentAnswer(GlobalLectureID);
                // PopAllAsync clears every open popup, not only the loading one, and does so as
                // soon as the fetch returns, before any row is processed.
                await PopupNavigation.Instance.PopAllAsync(true);
                Items.Clear();
                int index = 0;
                int resultAnswer = 0;
                Boolean htmlVisible = false;
                Boolean webviewVisible = false;
                // Exactly one of the two view flags is true: VisibleHtml on iOS according to the
                // "DeviInfo" preference, and VisibleWebView otherwise. Every row gets the same
                // pair.
                if (Preferences.Get("DeviInfo", string.Empty) == "iOS")
                {
                    htmlVisible = true;
                }
                else
                {
                    webviewVisible = true;
                }
                foreach (var item in response)
                {
                    // index counts rows from 1 and gives both the question label and the final
                    // QustionCount.
                    index++;
                    // This is the first of four parallel blocks, one for each correct choice
                    // number. The correct choice turns green. If the student's
                    // LectureExamAnswerDetailChoice matches, resultAnswer grows; otherwise the
                    // chosen choice turns red. Example: right choice 3 and chosen 1 gives Choice3
                    // green, Choice1 red and no point. A chosen value outside 1 to 4, such as 0,
                    // colours nothing red and counts as wrong. A right value outside 1 to 4
                    // colours nothing at all.
                    if (item.QuestionChoiceRight == 1)
                    {
                        item.Choice1Color = Color.Green;
                        if (item.LectureExamAnswerDetailChoice == 1)
                        {
                            resultAnswer++;
                        }
                        else
                        {
                            if (item.LectureExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }
                    }
                    if (item.QuestionChoiceRight == 2)
                    {
                        item.Choice2Color = Color.Green;
                        if (item.LectureExamAnswerDetailChoice == 2)
                        {
                            resultAnswer++;
                        }
                        else
                        {
                            if (item.LectureExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }
                    }
                    if (item.QuestionChoiceRight == 3)
                    {
                        item.Choice3Color = Color.Green;
                        if (item.LectureExamAnswerDetailChoice == 3)
                        {
                            resultAnswer++;
                        }
                        else
                        {
                            if (item.LectureExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }

                    }
                    if (item.QuestionChoiceRight == 4)
                    {
                        item.Choice4Color = Color.Green;
                        if (item.LectureExamAnswerDetailChoice == 4)
                        {
                            resultAnswer++;
                        }
                        else
                        {
                            if (item.LectureExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.LectureExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                        }

                    }
                    // A new model object is added that copies the fetched fields and the colours
                    // just set on the fetched row; choices 5 and 6 are always transparent.
                    Items.Add(new TblLectureExamAnswer
                    {
                        VisibleHtml = htmlVisible,
                        VisibleWebView = webviewVisible,
                        QuestionChoice1 = item.QuestionChoice1,
                        QuestionChoice2 = item.QuestionChoice2,
                        QuestionChoice3 = item.QuestionChoice3,
                        QuestionChoice4 = item.QuestionChoice4,
                        QuestionChoiceName1 = item.QuestionChoiceName1,
                        QuestionChoiceName2 = item.QuestionChoiceName2,
                        QuestionChoiceName3 = item.QuestionChoiceName3,
                        QuestionChoiceName4 = item.QuestionChoiceName4,
                        QuestionComment = item.QuestionComment,
                        QuestionCommentDetail = item.QuestionCommentDetail,
                        QuestionChoiceRight = item.QuestionChoiceRight,
                        LectureExamAnswerDetailChoice = item.LectureExamAnswerDetailChoice,
                        LectureExamAnswerDetailID = item.LectureExamAnswerDetailID,
                        LectureExamQuestionID = item.LectureExamQuestionID,
                        InsertImage = item.InsertImage,
                        QuestionImage = item.QuestionImage,
                        QuestionName = item.QuestionName,
                        CountQuestin = "السؤال رقم " + index.ToString(),
                        Choice1Color = item.Choice1Color,
                        Choice2Color = item.Choice2Color,
                        Choice3Color = item.Choice3Color,
                        Choice4Color = item.Choice4Color,
                        Choice5Color = Color.Transparent,
                        Choice6Color = Color.Transparent,
                        LectureVideoServer= item.LectureVideoServer
                    });
                    // The last row's explanation video wins.
                    ExamVideo = item.ExamVideo;
                }
                // An empty response sets all three totals to 0.
                QustionCount = index;
                AnswerRight = resultAnswer;
                // wronganswer counts everything not right, unanswered rows included: 10 rows with
                // 7 right give 10, 7 and 3.
                wronganswer = index - resultAnswer;
             }
            catch (Exception ex)
            {
                // On failure the loading popup is popped when still open and the error is shown.
                // Items may be left partly filled, and the three totals keep their earlier values
                // because they are set only after the loop.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.Message), true);
            }
        }
        #endregion
        #region ExamVideo
        private string _ExamVideo;
        public string ExamVideo
        {
            get { return _ExamVideo; }
            set
            {
                if (String.Equals(_ExamVideo, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _ExamVideo, value);
            }
        }
        /// <summary>
        /// Opens VedioShowPage with ExamVideo, which holds the last loaded row's value, or null
        /// when nothing has loaded. Each read of this property builds a new Command.
        /// </summary>
        public ICommand ExamVideoCommand => new Command(async () => {
            await App.Current.MainPage.Navigation.PushAsync(new VedioShowPage(ExamVideo));
        });
        #endregion
    }
}
