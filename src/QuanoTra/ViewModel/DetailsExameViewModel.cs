/*
 * Runs a timed exam: it loads one exam's questions, counts down the exam minutes once a second,
 * and sends the chosen answers to ApiService. Answers are sent when the student confirms or when
 * time runs out. The constructor stores the exam id, the answer-show flag and the title, then
 * starts GetLoade, which fills Items and starts the clock. SaveComand only fills AlarmText and
 * shows the prompt through Visible; BtnOkComand hides it and saves as student, while CountDown or
 * an exam with no minutes saves as timer. Save rebuilds SaveItems from Items, sending each
 * ResultQuestin as the chosen choice, and on success leaves the exam page, alone or for the
 * answers page.
 */
using Octane.Xamarin.Forms.VideoPlayer;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using QuanoTra.Views.FExames;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.Forms.VideoPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class DetailsExameViewModel : BaseViewModel
    {
        private ObservableCollection<TblExamQuestion> items;
        private ObservableCollection<TblExamAnswer> Saveitems;
        public Command LoadItemsCommand { get; }
        /// <summary>
        /// A zero id stops both GetLoade and CountDown from doing anything.
        /// </summary>
        int GlobalExameID = 0;
        /// <summary>
        /// Only the exact value "yes" leads to the answers page after a successful save.
        /// </summary>
        private string GlobalAnswerShow = "";
        /// <summary>
        /// Taken from the ExamMinutes of the last question in the response; it stays 0 when the
        /// response is empty.
        /// </summary>
        public int GlobalExamTime = 0;
        /// <summary>
        /// Set when the exam page is left; the clock then stops.
        /// </summary>
        public bool Left;

        private int _QustionCount;
        private int _AnswerRight;
        private int _wronganswer;
        private int _resultcount;
        private bool _Visible;
        private int _Second;
        private int _Minutes;
        private string _AlarmText;

        /// <summary>
        /// Questions shown during the exam; their ResultQuestin values are what Save sends.
        /// </summary>
        public ObservableCollection<TblExamQuestion> Items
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

        public Command<TblExamQuestion> ItemsTapped { get; }

        private async void OnItemSelected(TblExamQuestion item)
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
        /// <summary>
        /// Holds the answers last built by Save. It is not filled when the network check fails, so
        /// time running out can still trigger a timer save after such a failure.
        /// </summary>
        public ObservableCollection<TblExamAnswer> SaveItems
        {
            get { return Saveitems; }
            set
            {
                if (SaveItems == value)
                {
                    return;
                }
                Saveitems = value;
                OnPropertyChanged("SaveItems");

            }
        }
        /// <summary>
        /// Also raises SaveComand, so a binding re-reads it and gets a fresh Command.
        /// </summary>
        public int QustionCount
        {
            get => _QustionCount;
            set
            {
                if (_QustionCount == value)
                    return;
                SetProperty(ref _QustionCount, value,nameof(QustionCount));
                OnPropertyChanged("SaveComand");
            }
        }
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
        /// <summary>
        /// Starts at 0; SaveComand compares it with QustionCount to pick the warning text, and a
        /// change re-raises SaveComand.
        /// </summary>
        public int resultcount
        {
            get => _resultcount;
            set
            {
                if (_resultcount == value)
                    return;
                SetProperty(ref _resultcount, value, nameof(resultcount));
                OnPropertyChanged("SaveComand");
            }
        }

        /// <summary>
        /// Controls the save confirmation: set true by SaveComand, false by BtnOkComand and at the
        /// start of a load.
        /// </summary>
        public bool Visible
        {
            get => _Visible;
            set
            {
                if (_Visible == value)
                    return;
                SetProperty(ref _Visible, value, nameof(Visible));
            }
        }
        /// <summary>
        /// Second and Minutes together hold the remaining time; Minutes starts at GlobalExamTime
        /// and Second at 0.
        /// </summary>
        public int Second
        {
            get => _Second;
            set
            {
                if (_Second == value)
                    return;
                SetProperty(ref _Second, value, nameof(Second));
            }
        }
        public int Minutes
        {
            get => _Minutes;
            set
            {
                if (_Minutes == value)
                    return;
                SetProperty(ref _Minutes, value, nameof(Minutes));
            }
        }
        

        /// <summary>
        /// Prompt text filled by SaveComand before the confirmation is shown.
        /// </summary>
        public string AlarmText
        {
            get => _AlarmText;
            set
            {
                if (string.Equals(_AlarmText, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _AlarmText, value, nameof(AlarmText));
            }
        }

        /// <summary>
        /// Starts at ten seconds; the countdown in this class runs on Minutes and Second instead.
        /// </summary>
        private TimeSpan _totalSeconds = new TimeSpan(0, 0, 0, 10);
        public TimeSpan TotalSeconds
        {
            get => _totalSeconds;
            set
            {
                if (TimeSpan.Equals(_totalSeconds, value))
                    return;
                SetProperty(ref _totalSeconds, value, nameof(TotalSeconds));
            }
        }
        /// <summary>
        /// resultcount, the collections and AlarmText are set before GetLoade starts; GetLoade is
        /// not awaited, so the constructor returns while questions load.
        /// </summary>
        public DetailsExameViewModel(int ExameID, string AnswerShow,string ExamName)
        {
            GlobalExameID = ExameID;
            GlobalExamTime = 0;
            GlobalAnswerShow = AnswerShow;
            resultcount = 0;
            Title = ExamName;
            Items = new ObservableCollection<TblExamQuestion>();

            ItemsTapped = new Command<TblExamQuestion>(OnItemSelected);
            SaveItems = new ObservableCollection<TblExamAnswer>();
            AlarmText = "";
            GetLoade();
        }
        /// <summary>
        /// Called once a second. For example, at 2:00 a tick turns Second 0 into 60 and Minutes
        /// into 1, then Second into 59, showing 1:59. At 0:01 the next tick reaches 0:00 and time
        /// is up.
        /// </summary>
        private void CountDown()
        {
            if (GlobalExameID == 0) return;
            if (Second==0)
            {
                Second = 60;
                Minutes = Minutes - 1;
            }
            Second = Second - 1;
            if (Minutes == 0 && Second == 0) // time is up
            {
                // The answers are saved as timer unless a save has already sent them: Save fills
                // SaveItems before posting, so a confirmed save is not sent a second time.
                if (SaveItems.Count == 0)
                {
                    Save("timer");
                }
            }
        }
        private async Task GetLoade()
        {
            try
            {
                // Returns before any popup is pushed, so nothing is left to close.
                if (GlobalExameID == 0) return;


                Visible = false;
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                Items.Clear();
                
                var response = await ApiService.GetExamQuestion(GlobalExameID);

                // Removes every popup on the stack, including the loading popup pushed above.
                await PopupNavigation.Instance.PopAllAsync(true);
                bool VisibleHtml = false;
                bool VisibleWebView = false;

                // iOS selects HTML rendering and any other stored value selects the web view;
                // every question gets the same pair.
                var platform = Preferences.Get("DeviInfo", string.Empty);
                if (platform == "iOS")
                {
                    VisibleHtml = true;
                }
                else
                {
                    VisibleWebView = true;
                }
                int count = 0;
                
                foreach (var item in response)
                {
                    count = count + 1;
                    // Overwritten on each pass, so the last question's ExamMinutes sets the exam
                    // length.
                    GlobalExamTime = item.ExamMinutes;
                    // Each question starts unanswered, with ResultQuestin 0 and all choice colors
                    // transparent.
                    Items.Add(new TblExamQuestion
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
                        ExamMinutes = item.ExamMinutes,
                        ExamTime = item.ExamTime,
                        ExamID = item.ExamID,
                        ExamQuestionID = item.ExamQuestionID,
                        ExamQuestionVisible = item.ExamQuestionVisible,
                        QuestionChoiceRight = item.QuestionChoiceRight,
                        QuestionImage = item.QuestionImage,                        
                        InsertImage = item.InsertImage,
                        QuestionName = item.QuestionName,
                        CountQuestin = "السؤال رقم " + count,
                        ResultQuestin = 0,
                        ExamStudentTime = item.ExamStudentTime,
                        ExamAnswerID = item.ExamAnswerID,
                        Choice1Color = Color.Transparent,
                        Choice2Color = Color.Transparent,
                        Choice3Color = Color.Transparent,
                        Choice4Color = Color.Transparent,
                        Choice5Color = Color.Transparent,
                        Choice6Color = Color.Transparent
            });
                }

                // When no minutes came back, including an empty response, the answers are saved at
                // once as timer and the clock below is not started.
                if (GlobalExamTime == 0)
                {
                    Save("timer");
                }

                // Also refreshes SaveComand through the QustionCount setter.
                QustionCount = count;
                AppDetail.ExamCount = count;
                Minutes = GlobalExamTime;
                // The clock ticks once a second from here and stops at 0:00 or when the page is left.
                if (GlobalExamTime > 0)
                    Device.StartTimer(TimeSpan.FromSeconds(1), () => { if (Left) return false; CountDown(); return Minutes > 0 || Second > 0; });
            }
            catch (System.Exception ex)
            {
                // On failure one popup is popped and the full exception text is shown.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.ToString()));
            }
        }

        /// <summary>
        /// Each read builds a new Command. It only prepares the prompt: some questions left
        /// unanswered when QustionCount exceeds resultcount, otherwise all answered, both asking
        /// whether to save.
        /// </summary>
        public ICommand SaveComand
        {
            get { return new Command(() => {
                if (QustionCount > resultcount)
                {
                    AlarmText = "تنبيه **** يوجد بعض الاسئلة لم يتم حلها, هل تريد حفظ الامتحان";
                }
                else
                {
                    AlarmText = "تنبيه **** تم حل جميع الأسئلة, هل تريد حفظ الامتحان";
                }
                
                Visible = true;
            }); }
        }
        /// <summary>
        /// Runs when the student accepts the prompt that SaveComand showed.
        /// </summary>
        public ICommand BtnOkComand
        {
            get
            {
                return new Command(() => {
                    // Hides the confirmation before saving. The save fills SaveItems, so CountDown
                    // does not save again as timer when time runs out.
                    Visible = false;
                    Save("student");
                });
            }
        }
        /// <summary>
        /// typ is stored as AnswerSaved on every record ("student" or "timer"); the method is async
        /// void, so CountDown and the commands fire it without waiting.
        /// </summary>
        private async void Save(string typ)
        {
            try
            {
               
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                // Without a connection nothing is built or sent, and SaveItems keeps its previous
                // content.
                if (await ChekNetWorkConnection())
                {
                    // Cleared first so a repeated save sends each question once.
                    SaveItems.Clear();
                    // One record per question in Items order; for three questions with
                    // ResultQuestin 2, 0 and 4, the records carry choices 2, 0 and 4.
                    foreach (var item in Items)
                    {
                        SaveItems.Add(new TblExamAnswer
                        {
                            ExamAnswerDetailChoice = item.ResultQuestin,
                            ExamAnswerID = item.ExamAnswerID,
                            ExamQuestionID = item.ExamQuestionID,
                            AnswerSaved = typ
                        });
                    }

                    bool response = await ApiService.SaveExam(SaveItems);
                    // Closes every popup, including the loading popup, before any result is shown.
                    await PopupNavigation.Instance.PopAllAsync(true);
                    if (response)
                    {
                        // The message says the center will open the answers soon, then the exam
                        // page is closed.
                        if (GlobalAnswerShow != "yes")
                        {
                            await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("سيتم فتح الاجابات قريبا من قبل السنتر"));
                            await Application.Current.MainPage.Navigation.PopAsync();
                        }
                        else
                        {

                            // The exam page is popped first, so going back from the answers page
                            // skips the finished exam.
                            await Application.Current.MainPage.Navigation.PopAsync();
                            await Application.Current.MainPage.Navigation.PushAsync(new AnswerExamPage(GlobalExameID, Title));
                        }

                    }
                    else
                    {
                        // A false result shows ResultMessage.Message and keeps the exam page open.
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ResultMessage.Message));


                    }
                }
                else
                {
                    // Only the loading popup is closed here before the connection error is shown.
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"));
                }
            }
            catch (Exception ex)
            {
                // Any failure closes the loading popup when still open and shows the error; the
                // answers stay in Items, so the student can save again.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.Message));
            }
        }
    }
}
