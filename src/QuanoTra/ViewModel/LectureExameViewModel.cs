/*
 * Runs a timed exam for one lecture: it loads the questions, counts down the allowed minutes and
 * submits the chosen answers. The constructor starts GetLoade, which fills Items, takes the time
 * limit from the rows and starts a one-second Device timer that drives CountDown. Submission goes
 * through Save, reached either by SaveComand then BtnOkComand, where the student confirms a prompt
 * shown through Visible and AlarmText, or with type "timer" from CountDown and GetLoade. Save
 * rebuilds SaveItems from each question's ResultQuestin and posts it. On success it replaces the
 * exam page with the answer page.
 */
using MyCoffeeApp;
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
using Xam.Forms.VideoPlayer.Samples;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class LectureExameViewModel : BaseViewModel
    {

        private ObservableCollection<TblLectureExamQuestion> questions;
        public  Command LoadItemsCommand { get; }

        public ObservableCollection<TblLectureExamQuestion> Items
        {
            get => questions;
            set
            {
                if (Equals(Items, value))
                    return;
                questions = value;
                OnPropertyChanged();
            }
        }
        public Command<TblLectureExamQuestion> ItemsTapped { get; }
        private async void OnItemSelected(TblLectureExamQuestion item)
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
        /// GlobalLectureID selects the exam, and a value of 0 makes GetLoade and CountDown do
        /// nothing. GlobalExamTime is the time limit copied into Minutes, taken from the loaded
        /// rows.
        /// </summary>
        private int GlobalLectureID;
        public int GlobalExamTime;
        /// <summary>
        /// Set when the exam page is left; the clock then stops.
        /// </summary>
        public bool Left;
        /// <summary>
        /// answers backs SaveItems, the list that Save posts. It stays empty until the first save
        /// attempt that finds a connection.
        /// </summary>
        private  ObservableCollection<TblLectureExamAnswer> answers;
        public ObservableCollection<TblLectureExamAnswer> SaveItems
        {
            get => answers;
            set
            {
                if (Equals(SaveItems, value))
                    return;
                answers = value;
                OnPropertyChanged();
            }
        }
        private int _QustionCount;
        public int QustionCount
        {
            get { return _QustionCount; }
            set
            {
                if (_QustionCount == value)
                    return;
                SetProperty(ref _QustionCount, value);
                // SaveComand is rebuilt on every read, so raising its change makes bindings fetch
                // a fresh command after a count it checks has changed; resultcount does the same.
                OnPropertyChanged("SaveComand");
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
        /// SaveComand compares resultcount with QustionCount to choose the prompt text; the
        /// constructor sets it to 0.
        /// </summary>
        private int _resultcount;
        public int resultcount
        {
            get { return _resultcount; }
            set
            {
                if (_resultcount == value)
                    return;
                SetProperty(ref _resultcount, value);
                OnPropertyChanged("SaveComand");
            }
        }

        /// <summary>
        /// Visible shows the confirmation prompt. SaveComand sets it, and BtnOkComand and GetLoade
        /// clear it.
        /// </summary>
        private bool _Visible;
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                if (_Visible == value)
                    return;
                SetProperty(ref _Visible, value);
            }
        }
        ///////////////timer
        string GlobalAnswerShow = "yes";
        /// <summary>
        /// Second and Minutes form the remaining time on the clock. GetLoade sets Minutes to
        /// GlobalExamTime, and Second starts at 0.
        /// </summary>
        private int _Second;
        public int Second
        {
            get { return _Second; }
            set
            {
                if (_Second == value)
                    return;
                SetProperty(ref _Second, value);
            }
        }

        private int _Minutes;
        public int Minutes
        {
            get { return _Minutes; }
            set
            {
                if (_Minutes == value)
                    return;
                SetProperty(ref _Minutes, value);
            }
        }
        private string _AlarmText;
        public string AlarmText
        {
            get { return _AlarmText; }
            set
            {
                if (String.Equals(_AlarmText, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _AlarmText, value);
            }
        }

        private TimeSpan _totalSeconds = new TimeSpan(TimeSpan.TicksPerSecond * 10);
        public TimeSpan TotalSeconds
        {
            get { return _totalSeconds; }
            set
            {
                if (TimeSpan.Equals(_totalSeconds, value))
                    return;
                SetProperty(ref _totalSeconds, value);
            }
        }

        /// <summary>
        /// Items and SaveItems are created before GetLoade starts, because both the load and an
        /// immediate timer save use them. GetLoade is not awaited, so construction finishes before
        /// the questions arrive.
        /// </summary>
        public LectureExameViewModel(int LectureID, string LectureName)
        {
            
            this.GlobalLectureID = LectureID;
            this.GlobalExamTime = 0;
            resultcount = 0;
            AlarmText = "";
            Items = new ObservableCollection<TblLectureExamQuestion>();
            ItemsTapped = new Command<TblLectureExamQuestion>(OnItemSelected);
            SaveItems = new ObservableCollection<TblLectureExamAnswer>();
            GetLoade();
        }
        /// <summary>
        /// Each call removes one second. When Second is 0 it borrows a minute first, so Minutes 5
        /// and Second 0 become Minutes 4 and Second 59. The automatic submit fires when both reach 0,
        /// unless a save has already sent the answers (Save fills SaveItems before posting).
        /// </summary>
        private void CountDown()
        {
            // Matches GetLoade, which never starts the timer for lecture 0.
            if (GlobalLectureID == 0)
                return;
            if (Second == 0)
            {
                Second = 60;
                Minutes--;
            }
            Second--;
            if (Minutes == 0 && Second == 0 && SaveItems.Count == 0)
            {
                Save("timer");
            }
        }
      
        /// <summary>
        /// Hides the prompt, shows the loading popup and clears Items before the fetch, then pops
        /// every popup once the rows arrive.
        /// </summary>
        async Task GetLoade()
        {
            try
            {
                if (GlobalLectureID == 0)
                    return;
                Visible = false;
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                Items.Clear();
                var response = await ApiService.GetLectureExamQuestion(GlobalLectureID);
                await PopupNavigation.Instance.PopAllAsync(true);
                int index = 0;
                Boolean htmlVisible = false;
                Boolean webviewVisible = false;
                // Exactly one of the two view flags is true for every row, chosen by the
                // "DeviInfo" preference.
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
                    index++;
                    // Every row carries the exam time and each one overwrites this field, so the
                    // timer uses the last row's value.
                    GlobalExamTime = item.LectureExamMinutes;

                    // Each question starts with ResultQuestin 0 and transparent choice colours.
                    // ResultQuestin is what Save later sends as the chosen answer, so a question
                    // whose ResultQuestin is never changed is posted with 0.
                    Items.Add(new TblLectureExamQuestion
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
                        LectureExamMinutes = item.LectureExamMinutes,
                        LectureExamTime = item.LectureExamTime,
                        LectureExamID = item.LectureExamID,
                        LectureExamQuestionID = item.LectureExamQuestionID,
                        LectureExamQuestionVisible = item.LectureExamQuestionVisible,
                        QuestionChoiceRight = item.QuestionChoiceRight,
                        QuestionImage = item.QuestionImage,
                        InsertImage = item.InsertImage,
                        QuestionName = item.QuestionName,
                        CountQuestin = "السؤال رقم " + index.ToString(),
                        ResultQuestin = 0,
                        LectureExamStudentTime = item.LectureExamStudentTime,
                        LectureExamAnswerID = item.LectureExamAnswerID,
                        Choice1Color = Color.Transparent,
                        Choice2Color = Color.Transparent,
                        Choice3Color = Color.Transparent,
                        Choice4Color = Color.Transparent,
                        Choice5Color = Color.Transparent,
                        Choice6Color = Color.Transparent
                    });
                }
                // A zero limit, including the case where no rows came back, submits at once as a
                // timer save. Save is async void, so the lines below run without waiting for it.
                if (GlobalExamTime == 0)
                {
                    Save("timer");
                }
                QustionCount = index;
                AppDetail.ExamCount = index;
 
                // With a limit of 2 minutes the clock starts at 2:00 and the first tick shows
                // 1:59. The 120th tick reaches 0:00, calls Save and ends the timer.
                Minutes = GlobalExamTime;
                // The clock ticks once a second from here and stops at 0:00 or when the page is left.
                if (GlobalExamTime > 0)
                    Device.StartTimer(TimeSpan.FromSeconds(1), () => { if (Left) return false; CountDown(); return Minutes > 0 || Second > 0; });
            }
            catch (Exception ex)
            {
                // Pops one popup, the loading one when the fetch itself failed, then shows the
                // full exception text.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.ToString()), true);
            }
        }

        /// <summary>
        /// Shows the confirmation prompt instead of saving. The first text is used while
        /// resultcount is below QustionCount, for example 10 questions with 7 counted; otherwise
        /// the second text is used.
        /// </summary>
        public ICommand SaveComand => new Command(() =>
        {
            if (QustionCount > resultcount)
            {
                AlarmText = "تنبيه **** يوجد بعض الاسئلة لم يتم حلها, هل تريد حفظ الامتحان";
            }
            else
            {
                AlarmText = "تنبيه **** تم حل جميع الأسئلة, هل تريد حفظ الامتحان";
            }
            Visible = true;
        });
        /// <summary>
        /// Confirming hides the prompt and saves with type "student"; Save is not awaited.
        /// </summary>
        public ICommand BtnOkComand => new Command(() =>
        {
            Visible = false;
            Save("student");
        });
        /// <summary>
        /// typ is stored as AnswerSaved on every posted row, and the callers here pass "timer" or
        /// "student". The loading popup is pushed before the connection check, so each branch
        /// removes it: PopAllAsync after the post, PopAsync when offline.
        /// </summary>
        private async void Save(String typ)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                if (await ChekNetWorkConnection())
                {
                    // SaveItems is cleared before refilling, so a second attempt posts each
                    // question once, not twice.
                    SaveItems.Clear();
                    foreach (var item in Items)
                    {
                        SaveItems.Add(new TblLectureExamAnswer
                        {
                            LectureExamAnswerDetailChoice = item.ResultQuestin,
                            LectureExamAnswerID = item.LectureExamAnswerID,
                            LectureExamQuestionID = item.LectureExamQuestionID,
                            AnswerSaved = typ
                        });
                    }
                    var response = await ApiService.SaveLectureExam(SaveItems);
                    await PopupNavigation.Instance.PopAllAsync(true);
                    // On success, with GlobalAnswerShow at its initial "yes", the exam page is
                    // popped and LectureAnswerExamPage opens for the same lecture. Any other value
                    // shows an ErrorMessagePage and only pops the page.
                    if (response == true)
                    {
                        if (GlobalAnswerShow != "yes")
                        {
                            
                            await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("سيتم فتح الاجابات قريبا من قبل السنتر"), true);
                            await App.Current.MainPage.Navigation.PopAsync();
                        }
                        else
                        {
                            await App.Current.MainPage.Navigation.PopAsync();
                            await App.Current.MainPage.Navigation.PushAsync(new LectureAnswerExamPage(GlobalLectureID));
                        }
                    }
                    else
                    {
                        // A false response shows ResultMessage.Message and leaves the exam page
                        // open. SaveItems keeps the posted rows, which stops a later timer save in
                        // CountDown.
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ResultMessage.Message), true);
                    }

                }
                else
                {
                    // Offline, SaveItems is left untouched, so if it is still empty the countdown
                    // can still submit at 0:00.
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }
            }
            catch (Exception ex)
            {
                // The answers stay in Items, so the student can save again after the error.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.Message), true);
            }
        }
    }
}
