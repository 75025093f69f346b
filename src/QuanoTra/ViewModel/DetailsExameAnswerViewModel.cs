/*
 * Loads a student's submitted answers for one exam and shows them with totals on a review page. It
 * marks each question's correct choice green and a differing chosen choice red. The constructor
 * stores the exam id, wires the two item commands and starts the load. The load fetches the
 * answers from ApiService behind a loading popup, counts right answers while copying each record
 * into Items, then sets the question, right and wrong totals. Tapping a question's comment can
 * open a video page chosen by the stored platform and the item's server flag, and ExamVideoCommand
 * opens the exam-level video.
 */
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using QuanoTra.Views.FVedios;
using Octane.Xamarin.Forms.VideoPlayer;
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
    public class DetailsExameAnswerViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for the review page; replacing it raises Items, while the load only clears
        /// and adds, which the ObservableCollection reports by itself.
        /// </summary>
        private ObservableCollection<TblExamAnswer> items;
        public ObservableCollection<TblExamAnswer> Items
        {
            get { return items; }
            set
            {
                if (Items == value)
                {
                    return;
                }
                items = value;
                OnPropertyChanged("Items");

            }
        }

        /// <summary>
        /// Exam id passed to ApiService.GetExamStudentAnswer; set once in the constructor before
        /// the load starts.
        /// </summary>
        int GlobalExameID = 0;

        private int _QustionCount;
        private int _AnswerRight;
        private int _wronganswer;
        private string _ExamVideo;


        public int QustionCount
        {
            get => _QustionCount;
            set
            {
                if (_QustionCount == value)
                    return;
                SetProperty(ref _QustionCount, value, nameof(QustionCount));
            }
        }
        /// <summary>
        /// Number of questions whose chosen choice equals the right choice, as counted by the load.
        /// </summary>
        public int AnswerRight
        {
            get => _AnswerRight;
            set
            {
                if (_AnswerRight == value)
                    return;
                SetProperty(ref _AnswerRight, value, nameof(AnswerRight));
            }
        }
        /// <summary>
        /// Set as QustionCount minus AnswerRight, so any question whose chosen value differs from
        /// the right one counts as wrong, including a chosen value outside 1 to 4.
        /// </summary>
        public int wronganswer
        {
            get => _wronganswer;
            set
            {
                if (_wronganswer == value)
                    return;
                SetProperty(ref _wronganswer, value, nameof(wronganswer));
            }
        }
        public Command<TblExamAnswer> ItemsTapped { get; }
        /// <summary>
        /// Bound to a question's comment; built once in the constructor and routed to
        /// OnCommentItemSelected.
        /// </summary>
        public Command<TblExamAnswer> CommentItemsTapped { get; }

        private async void OnItemSelected(TblExamAnswer item)
        {
            try
            {
                if (item == null) return;
            }
            catch (System.Exception ex)
            {
                await DisplayAlert("", ex.ToString(), "ok");
            }
        }
        private async void OnCommentItemSelected(TblExamAnswer item)
        {
            try
            {
                if (item == null) return;
                // Only a comment equal to the Arabic word for video opens anything; every other
                // comment value does nothing.
                if (item.QuestionComment== "فيديو")
                {
                    // The platform comes from the stored "DeviInfo" preference, and on iOS the
                    // video is always shown with VedioShowPage.
                    var platform = Preferences.Get("DeviInfo", string.Empty);
                    if (platform == "iOS")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.QuestionCommentDetail));
                    }
                    else
                    {
                        // Compared as the exact string "true", so values like "True" or an empty
                        // value go to VedioShowPage instead of PlayVideoPage.
                        if (item.LectureVideoServer == "true")
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new PlayVideoPage(item.QuestionCommentDetail));
                        }
                        else
                        {
                            await Application.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.QuestionCommentDetail));
                        }
                    }
                    
                }

            }
            catch (System.Exception ex)
            {
                // Navigation failures are shown as the full exception text in an alert.
                await DisplayAlert("", ex.ToString(), "ok");
            }
        }
        public string ExamVideo
        {
            get => _ExamVideo;
            set
            {
                // Ordinal comparison, so only an exact text change raises the notification.
                if (string.Equals(_ExamVideo, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _ExamVideo, value, nameof(ExamVideo));
            }
        }

        /// <summary>
        /// Commands and an empty Items exist before GetLoade starts, since the load clears and
        /// fills Items; GetLoade is not awaited, so the constructor returns while loading goes on.
        /// </summary>
        public DetailsExameAnswerViewModel(int ExameID, string ExamName)
        {
            GlobalExameID = ExameID;

            Title = ExamName;
            ItemsTapped = new Command<TblExamAnswer>(OnItemSelected);
            CommentItemsTapped = new Command<TblExamAnswer>(OnCommentItemSelected);
            Items = new ObservableCollection<TblExamAnswer>();
            GetLoade();
        }

        private async Task GetLoade()
        {
            try
            {
                // PopAllAsync below removes every popup on the stack, not only this loading popup.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                var response = await ApiService.GetExamStudentAnswer(GlobalExameID);
                await PopupNavigation.Instance.PopAllAsync(true);
                Items.Clear();
                int count = 0;
                int Right = 0;
                bool VisibleHtml = false;
                bool VisibleWebView = false;

                // Exactly one of the two flags ends up true: "iOS" selects HTML, and any other
                // stored value, including none, selects the web view; every item gets the same
                // pair.
                var platform = Preferences.Get("DeviInfo", string.Empty);
                if (platform == "iOS")
                {
                    VisibleHtml = true;
                }
                else
                {
                    VisibleWebView = true;
                }
                foreach (var item in response)
                {
                    // Running position of the question, used both for the "question number" label
                    // and as the total.
                    count = count + 1;
                    // The four blocks share one rule, shown for right choice 3: Choice3Color turns
                    // green; a chosen 3 adds one to Right, a chosen 1 turns Choice1Color red. A
                    // chosen value outside 1 to 4 leaves only the green mark and is not counted,
                    // and a right choice outside 1 to 4 colors nothing.
                    if (item.QuestionChoiceRight == 1)
                    {
                        // Colors are written on the response item first and copied into the new
                        // record added below.
                        item.Choice1Color = Color.Green;
                        if (item.ExamAnswerDetailChoice == 1)
                        {
                            Right = Right + 1;
                        }
                        else
                        {
                            if (item.ExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }
                    }
                    if (item.QuestionChoiceRight == 2)
                    {
                        item.Choice2Color = Color.Green;
                        if (item.ExamAnswerDetailChoice == 2)
                        {
                            Right = Right + 1;
                        }
                        else
                        {
                            if (item.ExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }
                    }
                    if (item.QuestionChoiceRight == 3)
                    {
                        item.Choice3Color = Color.Green;
                        if (item.ExamAnswerDetailChoice == 3)
                        {
                            Right = Right + 1;
                        }
                        else
                        {
                            if (item.ExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 4)
                            {
                                item.Choice4Color = Color.Red;
                            }
                        }
                    }
                    if (item.QuestionChoiceRight == 4)
                    {
                        item.Choice4Color = Color.Green;
                        if (item.ExamAnswerDetailChoice == 4)
                        {
                            Right = Right + 1;
                        }
                        else
                        {
                            if (item.ExamAnswerDetailChoice == 1)
                            {
                                item.Choice1Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 2)
                            {
                                item.Choice2Color = Color.Red;
                            }
                            if (item.ExamAnswerDetailChoice == 3)
                            {
                                item.Choice3Color = Color.Red;
                            }
                        }
                    }
                    // A fresh record is added rather than the response item; it carries the
                    // computed colors, the platform flags, a label numbered from 1 in response
                    // order, and transparent fifth and sixth choice colors.
                    Items.Add(new TblExamAnswer
                    {
                        VisibleHtml = VisibleHtml,
                        VisibleWebView = VisibleWebView,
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
                        ExamVideo = item.ExamVideo,
                        ExamAnswerDetailChoice = item.ExamAnswerDetailChoice,
                        ExamAnswerDetailID = item.ExamAnswerDetailID,
                        ExamQuestionID = item.ExamQuestionID,
                        InsertImage = item.InsertImage,
                        QuestionImage = item.QuestionImage,
                        QuestionName = item.QuestionName,
                        CountQuestin = "السؤال رقم " + count,
                        Choice1Color = item.Choice1Color,
                        Choice2Color = item.Choice2Color,
                        Choice3Color = item.Choice3Color,
                        Choice4Color = item.Choice4Color,
                        Choice5Color = Color.Transparent,
                        Choice6Color = Color.Transparent,
                        LectureVideoServer = item.LectureVideoServer
                    });

                    // Overwritten on each pass, so after the loop ExamVideo holds the last
                    // question's value; an empty response leaves it unchanged.
                    ExamVideo = item.ExamVideo;
                }

                // Totals are set only after the loop; for example 10 questions with 7 right give
                // 10, 7 and 3.
                QustionCount = count;
                AnswerRight = Right;
                wronganswer = count - Right;
            }
            catch (Exception ex)
            {
                // The loading popup is closed when still open and the error is shown; the counts
                // keep their earlier values.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.Message), true);
            }
        }
        /// <summary>
        /// Each read builds a new Command, which pushes VedioShowPage with the ExamVideo value
        /// current when it runs.
        /// </summary>
        public ICommand ExamVideoCommand
        {
            get { return new Command(async () => {
                await Application.Current.MainPage.Navigation.PushAsync(new VedioShowPage(ExamVideo));
            }); }
        }
    }
}
