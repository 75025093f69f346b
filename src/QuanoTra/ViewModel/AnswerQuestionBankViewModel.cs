/*
 * Shows a student's graded answers from a question bank one question at a time, with forward and
 * backward stepping. The constructor stores the unit and lesson IDs and starts GetLoade. GetLoade
 * fetches the answer records through ApiService, copies them into Items and shows the question
 * with the lowest QuestionID. NextComand and LastComand then move to the neighbouring QuestionID
 * above or below the one held in QustionID. The shared count field tracks the 1-based position and
 * decides which navigation buttons are visible. For each shown question the correct choice turns
 * green, a differing student pick turns red, and ResultImage names a true or false result picture.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using QuanoTra.Models;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Services;
using Rg.Plugins.Popup.Services;
using MyCoffeeApp.Views.FPopup;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MyCoffeeApp.Models;
using Newtonsoft.Json;

namespace QuanoTra.ViewModel
{
    /// <summary>
    /// Each display value is its own bindable property, so the page can bind the question text,
    /// choice labels, choice colours and button states directly.
    /// </summary>
    public class AnswerQuestionBankViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing list for Items. It holds every record from the last load in the order the
        /// service returned them, and navigation searches it by QuestionID.
        /// </summary>
        ObservableCollection<TblBankQuestionAnswer> items;
        /// <summary>
        /// Unit and lesson identifiers captured by the constructor and passed unchanged to
        /// ApiService.GetExamStudentAnswer on each load.
        /// </summary>
        int GlobalUnitID;
        int GlobalLessonID;
        /// <summary>
        /// 1-based position of the displayed question in QuestionID order. GetLoade sets it to 1,
        /// NextComand raises it and LastComand lowers it. It is compared with Items.Count to decide
        /// when the next button is hidden and with 1 to decide when the back button is hidden.
        /// </summary>
        int count;
        /// <summary>
        /// Incremented once per record copied in GetLoade, and not reset there before the copy
        /// loop.
        /// </summary>
        int Questioncount;

        public Command LoadItemsCommand { get; }

        /// <summary>
        /// The setter compares with object.Equals, so assigning the same collection instance raises
        /// no change notification. GetLoade keeps the instance and only clears and refills it, and
        /// ObservableCollection reports those changes itself.
        /// </summary>
        public ObservableCollection<TblBankQuestionAnswer> Items
        {
            get => items;
            set
            {
                if (Equals(Items, value))
                {
                    return;
                }
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Question-number label, built from a fixed prefix followed by either the unit-wide or the
        /// lesson-wide number of the question, depending on the SettingBankQuestion preference.
        /// </summary>
        string _QustionCount;
        public string QustionCount
        {
            get => _QustionCount;
            // Like every setter below, an equal value returns early, so SetProperty is reached
            // only when the value actually changes.
            set
            {
                if (_QustionCount == value)
                    return;

                SetProperty(ref _QustionCount, value);
            }
        }

        int _QustionID;
        /// <summary>
        /// QuestionID of the displayed question. NextComand and LastComand use it as the pivot for
        /// finding the neighbouring question, so it is updated together with the other display
        /// fields on every move.
        /// </summary>
        public int QustionID
        {
            get => _QustionID;
            set
            {
                if (_QustionID == value)
                    return;

                SetProperty(ref _QustionID, value);
            }
        }

        string _QuestionName;
        public string QuestionName
        {
            get => _QuestionName;
            set
            {
                if (_QuestionName == value)
                    return;

                SetProperty(ref _QuestionName, value);
            }
        }

        /// <summary>
        /// InsertImage and QuestionImage are copied unchanged from the displayed record and
        /// replaced on every move.
        /// </summary>
        string _InsertImage;
        public string InsertImage
        {
            get => _InsertImage;
            set
            {
                if (_InsertImage == value)
                    return;

                SetProperty(ref _InsertImage, value);
            }
        }

        string _QuestionImage;
        public string QuestionImage
        {
            get => _QuestionImage;
            set
            {
                if (_QuestionImage == value)
                    return;

                SetProperty(ref _QuestionImage, value);
            }
        }

        /// <summary>
        /// Label of choice 1. GetLoade and both commands copy QuestionChoiceName1 through
        /// QuestionChoiceName4 into Choice1Name through Choice4Name.
        /// </summary>
        string _Choice1Name;
        public string Choice1Name
        {
            get => _Choice1Name;
            set
            {
                if (_Choice1Name == value)
                    return;

                SetProperty(ref _Choice1Name, value);
            }
        }


        string _Choice2Name;
        public string Choice2Name
        {
            get => _Choice2Name;
            set
            {
                if (_Choice2Name == value)
                    return;

                SetProperty(ref _Choice2Name, value);
            }
        }

        string _Choice3Name;
        public string Choice3Name
        {
            get => _Choice3Name;
            set
            {
                if (_Choice3Name == value)
                    return;

                SetProperty(ref _Choice3Name, value);
            }
        }

        string _Choice4Name;
        public string Choice4Name
        {
            get => _Choice4Name;
            set
            {
                if (_Choice4Name == value)
                    return;

                SetProperty(ref _Choice4Name, value);
            }
        }

        string _Choice5Name;
        public string Choice5Name
        {
            get => _Choice5Name;
            set
            {
                if (_Choice5Name == value)
                    return;

                SetProperty(ref _Choice5Name, value);
            }
        }

        string _Choice6Name;
        public string Choice6Name
        {
            get => _Choice6Name;
            set
            {
                if (_Choice6Name == value)
                    return;

                SetProperty(ref _Choice6Name, value);
            }
        }

        int _ResultQuestin;
        public int ResultQuestin
        {
            get => _ResultQuestin;
            set
            {
                if (_ResultQuestin == value)
                    return;

                SetProperty(ref _ResultQuestin, value);
            }
        }

        /// <summary>
        /// Highlight of choice 1: Transparent after each reset, Green when it is the correct
        /// choice, and Red when it is the student's differing pick. Choice2Color to Choice4Color
        /// follow the same rule.
        /// </summary>
        Color _Choice1Color;
        public Color Choice1Color
        {
            get => _Choice1Color;
            set
            {
                if (_Choice1Color == value)
                    return;

                SetProperty(ref _Choice1Color, value);
            }
        }

        Color _Choice2Color;
        public Color Choice2Color
        {
            get => _Choice2Color;
            set
            {
                if (_Choice2Color == value)
                    return;

                SetProperty(ref _Choice2Color, value);
            }
        }

        Color _Choice3Color;
        public Color Choice3Color
        {
            get => _Choice3Color;
            set
            {
                if (_Choice3Color == value)
                    return;

                SetProperty(ref _Choice3Color, value);
            }
        }

        Color _Choice4Color;
        public Color Choice4Color
        {
            get => _Choice4Color;
            set
            {
                if (_Choice4Color == value)
                    return;

                SetProperty(ref _Choice4Color, value);
            }
        }

        Color _Choice5Color;
        public Color Choice5Color
        {
            get => _Choice5Color;
            set
            {
                if (_Choice5Color == value)
                    return;

                SetProperty(ref _Choice5Color, value);
            }
        }

        Color _Choice6Color;
        public Color Choice6Color
        {
            get => _Choice6Color;
            set
            {
                if (_Choice6Color == value)
                    return;

                SetProperty(ref _Choice6Color, value);
            }
        }

        bool _IsChecked1;
        public bool IsChecked1
        {
            get => _IsChecked1;
            set
            {
                if (_IsChecked1 == value)
                    return;

                SetProperty(ref _IsChecked1, value);
            }
        }

        bool _IsChecked2;
        public bool IsChecked2
        {
            get => _IsChecked2;
            set
            {
                if (_IsChecked2 == value)
                    return;

                SetProperty(ref _IsChecked2, value);
            }
        }

        bool _IsChecked3;
        public bool IsChecked3
        {
            get => _IsChecked3;
            set
            {
                if (_IsChecked3 == value)
                    return;

                SetProperty(ref _IsChecked3, value);
            }
        }

        bool _IsChecked4;
        public bool IsChecked4
        {
            get => _IsChecked4;
            set
            {
                if (_IsChecked4 == value)
                    return;

                SetProperty(ref _IsChecked4, value);
            }
        }

        bool _IsChecked5;
        public bool IsChecked5
        {
            get => _IsChecked5;
            set
            {
                if (_IsChecked5 == value)
                    return;

                SetProperty(ref _IsChecked5, value);
            }
        }

        bool _IsChecked6;
        public bool IsChecked6
        {
            get => _IsChecked6;
            set
            {
                if (_IsChecked6 == value)
                    return;

                SetProperty(ref _IsChecked6, value);
            }
        }

        int _AnswerRight;
        public int AnswerRight
        {
            get => _AnswerRight;
            set
            {
                if (_AnswerRight == value)
                    return;

                SetProperty(ref _AnswerRight, value);
            }
        }

        int _wronganswer;
        public int wronganswer
        {
            get => _wronganswer;
            set
            {
                if (_wronganswer == value)
                    return;

                SetProperty(ref _wronganswer, value);
            }
        }

        /// <summary>
        /// Backed by _Visible. It is only turned off when there are no answers.
        /// </summary>
        bool _Visible;
        public bool SaveVisible
        {
            get => _Visible;
            set
            {
                if (_Visible == value)
                    return;

                SetProperty(ref _Visible, value);
            }
        }

        bool _NextVisible;
        /// <summary>
        /// Visibility of the next button. It is cleared once count reaches Items.Count.
        /// </summary>
        public bool NextVisible
        {
            get => _NextVisible;
            set
            {
                if (_NextVisible == value)
                    return;

                SetProperty(ref _NextVisible, value);
            }
        }

        bool _LastVisible;
        /// <summary>
        /// Visibility of the back button. It is false after the initial load and whenever a step
        /// back brings count to 1.
        /// </summary>
        public bool LastVisible
        {
            get => _LastVisible;
            set
            {
                if (_LastVisible == value)
                    return;

                SetProperty(ref _LastVisible, value);
            }
        }

        string _NextName;
        /// <summary>
        /// Caption of the next button. Every path that assigns it uses the same fixed text.
        /// </summary>
        public string NextName
        {
            get => _NextName;
            set
            {
                if (_NextName == value)
                    return;

                SetProperty(ref _NextName, value);
            }
        }

        string _ResultImage;
        /// <summary>
        /// Result picture name: trueresult.png when the stored answer equals the correct choice's
        /// value, falseresult.png otherwise. It is assigned only inside the branches for
        /// QuestionChoiceRight 1 to 4, so any other value leaves the previous picture in place.
        /// </summary>
        public string ResultImage
        {
            get => _ResultImage;
            set
            {
                if (_ResultImage == value)
                    return;

                SetProperty(ref _ResultImage, value);
            }
        }

        string _QuestionCommentDetail;
        /// <summary>
        /// Explanation text copied from the record's QuestionCommentDetail on every move.
        /// </summary>
        public string QuestionCommentDetail
        {
            get => _QuestionCommentDetail;
            set
            {
                if (_QuestionCommentDetail == value)
                    return;

                SetProperty(ref _QuestionCommentDetail, value);
            }
        }

        bool _VisibleWebView;
        /// <summary>
        /// VisibleWebView and VisibleHtml are set as a pair by the constructor, so exactly one of
        /// them is true afterwards.
        /// </summary>
        public bool VisibleWebView
        {
            get => _VisibleWebView;
            set
            {
                if (_VisibleWebView == value)
                    return;

                SetProperty(ref _VisibleWebView, value);
            }
        }

        bool _VisibleHtml;
        public bool VisibleHtml
        {
            get => _VisibleHtml;
            set
            {
                if (_VisibleHtml == value)
                    return;

                SetProperty(ref _VisibleHtml, value);
            }
        }


        /// <summary>
        /// GetLoade is called without await. The constructor therefore returns once the first await
        /// inside GetLoade is reached, and the rest of the load finishes after construction.
        /// </summary>
        public AnswerQuestionBankViewModel(int UnitID,int LessonID)
        {
            GlobalUnitID = UnitID;
            GlobalLessonID = LessonID;
            Items = new ObservableCollection<TblBankQuestionAnswer>();
            GetLoade();

            // DeviInfo is read with an empty-string default, so a missing key falls into the else
            // branch and selects the web view.
            if (Preferences.Get("DeviInfo", string.Empty)== "iOS")
            {
                VisibleHtml = true;
                VisibleWebView = false;
            }
            else
            {
                VisibleWebView = true;
                VisibleHtml = false;
            }
        }

        /// <summary>
        /// Resets the navigation flags and shows a loading popup. It then clears Items, awaits the
        /// service, removes all popups and copies each record. Finally it displays and grades the
        /// record with the lowest QuestionID. Any exception is caught and one popup is popped.
        /// </summary>
        private async Task GetLoade()
        {
            try
            {
                NextVisible = true;
                LastVisible = false;
                NextName = "التالى";
                // The loading popup is pushed before the request and removed by PopAllAsync after
                // it returns, so it covers the network wait.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                // Clearing rather than replacing keeps the same collection instance, so bindings
                // on Items stay attached.
                Items.Clear();
                var response = await ApiService.GetExamStudentAnswer(GlobalUnitID, GlobalLessonID);
                 // PopAllAsync removes every popup on the stack, not only the loading one pushed
                 // above.
                 await PopupNavigation.Instance.PopAllAsync();
                
                count = 1;
                foreach (var item in response)
                {
                    Questioncount++;

                    // Each response record is copied field by field into a new
                    // TblBankQuestionAnswer, carrying over only the fields listed here.
                    Items.Add(new TblBankQuestionAnswer
                    {
                        QuestionChoice1 = item.QuestionChoice1,
                        QuestionChoice2 = item.QuestionChoice2,
                        QuestionChoice3 = item.QuestionChoice3,
                        QuestionChoice4 = item.QuestionChoice4,
                        QuestionChoice5 = item.QuestionChoice5,
                        QuestionChoice6 = item.QuestionChoice6,
                        QuestionChoiceName1 = item.QuestionChoiceName1,
                        QuestionChoiceName2 = item.QuestionChoiceName2,
                        QuestionChoiceName3 = item.QuestionChoiceName3,
                        QuestionChoiceName4 = item.QuestionChoiceName4,
                        QuestionChoiceName5 = item.QuestionChoiceName5,
                        QuestionChoiceName6 = item.QuestionChoiceName6,
                        QuestionChoiceRight = item.QuestionChoiceRight,
                        BankQuestionAnswerRight = item.BankQuestionAnswerRight,
                        QuestionID = item.QuestionID,
                        QuestionImage = item.QuestionImage,
                        InsertImage = item.InsertImage,
                        QuestionName = item.QuestionName,
                        QuestionLessonCount = item.QuestionLessonCount,
                        QuestionUnitCount = item.QuestionUnitCount,
                        QuestionComment = item.QuestionComment,
                        QuestionCommentDetail=item.QuestionCommentDetail,
                        LectureVideoServer=item.LectureVideoServer
                    });
                }

                // With no records there is nothing to show, so all three buttons are hidden and
                // the display fields keep their previous values.
                if (Items.Count == 0)
                {
                    NextVisible = LastVisible = SaveVisible = false;
                    return;
                }
                // The first question shown has the smallest QuestionID, matching the order
                // NextComand and LastComand step through. For records with IDs 12, 10 and 15, ID
                // 10 is shown with count 1.
                var Question = Items.OrderBy(x => x.QuestionID).FirstOrDefault();
                QustionID = Question.QuestionID;
                QuestionName = Question.QuestionName;
                QuestionImage = Question.QuestionImage;
                InsertImage = Question.InsertImage;
                // When SettingBankQuestion is "unit" the label uses QuestionUnitCount. Any other
                // value, including a missing key read as the empty default, uses
                // QuestionLessonCount.
                if (Preferences.Get("SettingBankQuestion", string.Empty)=="unit")
                {
                    QustionCount = " السؤال رقم" + Question.QuestionUnitCount.ToString();
                }
                else
                {
                    QustionCount = " السؤال رقم" + Question.QuestionLessonCount.ToString();
                }

                // All four colours are reset to Transparent before grading, so no highlight
                // carries over from a previously shown question.
                Choice1Color = Color.Transparent;
                Choice1Name = Question.QuestionChoiceName1;

                Choice2Color = Color.Transparent;
                Choice2Name = Question.QuestionChoiceName2;


                Choice3Color = Color.Transparent;
                Choice3Name = Question.QuestionChoiceName3;


                Choice4Color = Color.Transparent;
                Choice4Name = Question.QuestionChoiceName4;
                QuestionCommentDetail = Question.QuestionCommentDetail;

                // QuestionChoiceRight says which of choices 1 to 4 is correct.
                // BankQuestionAnswerRight holds the student's answer and is compared against the
                // QuestionChoice values. Example: QuestionChoiceRight is 2 and
                // BankQuestionAnswerRight equals QuestionChoice3, so Choice2Color becomes Green,
                // ResultImage becomes falseresult.png and Choice3Color becomes Red.
                if (Question.QuestionChoiceRight == 1)
                {
                    // The correct choice turns green whether or not the student picked it.
                    Choice1Color = Color.Green;
                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                    {
                        ResultImage = "trueresult.png";
                    }
                    else
                    {
                        // Only the wrong-answer path marks red. Each other choice is tested
                        // separately, so every choice whose value equals the answer turns red.
                        ResultImage = "falseresult.png";
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                        {
                            Choice2Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                        {
                            Choice3Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                        {
                            Choice4Color = Color.Red;
                        }
                    }
                }
                // These are independent ifs rather than else-ifs, but one QuestionChoiceRight
                // value can match at most one of them.
                if (Question.QuestionChoiceRight == 2)
                {
                    Choice2Color = Color.Green;
                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                    {
                        ResultImage = "trueresult.png";
                    }
                    else
                    {
                        // Choice 2 is left out of the red checks because it is the correct choice
                        // and already green.
                        ResultImage = "falseresult.png";
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                        {
                            Choice1Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                        {
                            Choice3Color = Color.Red;
                        }
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                        {
                            Choice4Color = Color.Red;
                        }
                    }
                }
                if (Question.QuestionChoiceRight == 3)
                {
                    Choice3Color = Color.Green;
                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                    {
                        ResultImage = "trueresult.png";
                    }
                    else
                    {
                        ResultImage = "falseresult.png";
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                        {
                            Choice1Color = Color.Red;
                        }
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                        {
                            Choice2Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                        {
                            Choice4Color = Color.Red;
                        }
                    }
                }
                if (Question.QuestionChoiceRight == 4)
                {
                    Choice4Color = Color.Green;
                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                    {
                        ResultImage = "trueresult.png";
                    }
                    else
                    {
                        ResultImage = "falseresult.png";
                        if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                        {
                            Choice1Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                        {
                            Choice2Color = Color.Red;
                        }
                        if(Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                        {
                            Choice3Color = Color.Red;
                        }
                    }
                }
                // After loading, count is 1. A single-record result therefore hides the next
                // button immediately, while three records keep it visible.
                if (count == Items.Count)
                {
                    NextVisible = false;
                }
            }
            catch (Exception)
            {
                // On failure one popup is removed. If the exception came from the service call,
                // the loading popup is still on the stack at this point.
                await PopupNavigation.Instance.PopAsync();
            }
        }


        /// <summary>
        /// Each read of this property builds a new Command around the lambda. The command moves to
        /// the question whose QuestionID is the closest one above QustionID.
        /// </summary>
        public ICommand NextComand
        {
            get
            {
                return new Command(async () =>
                {

                    try
                    {
                        // The loading popup is pushed at the start and popped at the end or in the
                        // catch, so each tap pushes and pops once on the normal path.
                        await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                        // count is raised before the lookup so that it matches the position of the
                        // question about to be shown.
                        count++;
                        // Sorting by QuestionID and taking the first larger ID finds the immediate
                        // successor, even though Items keeps the service order. Example: for IDs
                        // 10, 12 and 15 with QustionID 12, this selects 15; with QustionID 15
                        // nothing matches and Question is null.
                        var Question = Items.OrderBy(x => x.QuestionID).Where(x => x.QuestionID > QustionID).FirstOrDefault();
                        // When no larger ID exists, the display values are left unchanged.
                        if (Question != null)
                        {
                            // All display fields are replaced together so QustionID and the shown
                            // text stay in step for the next lookup.
                            QustionID = Question.QuestionID;
                            QuestionName = Question.QuestionName;
                            QuestionImage = Question.QuestionImage;
                            InsertImage = Question.InsertImage;
                            if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                            {
                                QustionCount = " السؤال رقم" + Question.QuestionUnitCount.ToString();
                            }
                            else
                            {
                                QustionCount = " السؤال رقم" + Question.QuestionLessonCount.ToString();
                            }

                            Choice1Color = Color.Transparent;
                            Choice1Name = Question.QuestionChoiceName1;

                            Choice2Color = Color.Transparent;
                            Choice2Name = Question.QuestionChoiceName2;


                            Choice3Color = Color.Transparent;
                            Choice3Name = Question.QuestionChoiceName3;


                            Choice4Color = Color.Transparent;
                            Choice4Name = Question.QuestionChoiceName4;
                            QuestionCommentDetail = Question.QuestionCommentDetail;


                            // After a forward step a previous question exists, so the back button
                            // is shown. The next button is re-enabled here and hidden below if the
                            // last position has been reached.
                            LastVisible = NextVisible = true;
                            NextName = "التالى";

                            // Same grading as GetLoade: green on the correct choice, red on a
                            // differing pick and the matching result picture.
                            if (Question.QuestionChoiceRight == 1)
                            {
                                Choice1Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 2)
                            {
                                Choice2Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 3)
                            {
                                Choice3Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 4)
                            {
                                Choice4Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                }
                            }
                            // Example: with three records, stepping forward from position 2 gives
                            // count 3, which equals Items.Count, so NextVisible becomes false.
                            if (count == Items.Count)
                            {
                                NextVisible = false;
                            }
                        }

                        // Reached on both the found and not-found paths, removing the popup pushed
                        // at the start.
                        await PopupNavigation.Instance.PopAsync();
                    }
                    catch (Exception)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                });
            }
        }

        /// <summary>
        /// Each read builds a new Command that steps back to the question whose QuestionID is the
        /// closest one below QustionID.
        /// </summary>
        public ICommand LastComand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                        // count is lowered only while above 1, so it stays at 1 or more. Example:
                        // count 3 becomes 2 and LastVisible stays true, while count 2 becomes 1
                        // and LastVisible becomes false.
                        if (count > 1)
                        {
                            count--;
                            NextName = "التالى";
                            LastVisible = true;
                            if (count == 1)
                            {
                                LastVisible = false;
                            }
                        }
                        else
                        {
                            LastVisible = false;
                        }
                        // After a step back a later question exists, so the next button is shown
                        // again.
                        NextVisible = true;
                        // Descending order with a smaller-ID filter picks the immediate
                        // predecessor. Example: for IDs 10, 12 and 15 with QustionID 15, this
                        // selects 12; with QustionID 10 nothing matches and the display is
                        // unchanged.
                        var Question = Items.OrderByDescending(x => x.QuestionID).Where(x => x.QuestionID < QustionID).FirstOrDefault();
                        if (Question != null)
                        {
                            QustionID = Question.QuestionID;
                            QuestionName = Question.QuestionName;
                            QuestionImage = Question.QuestionImage;
                            InsertImage = Question.InsertImage;
                            // The label source follows the same SettingBankQuestion rule as
                            // loading and the forward step.
                            if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                            {
                                QustionCount = " السؤال رقم" + Question.QuestionUnitCount.ToString();
                            }
                            else
                            {
                                QustionCount = " السؤال رقم" + Question.QuestionLessonCount.ToString();
                            }

                            // Colours are reset before grading here as in the other two paths, so
                            // red or green from the question being left does not remain.
                            Choice1Color = Color.Transparent;
                            Choice1Name = Question.QuestionChoiceName1;

                            Choice2Color = Color.Transparent;
                            Choice2Name = Question.QuestionChoiceName2;


                            Choice3Color = Color.Transparent;
                            Choice3Name = Question.QuestionChoiceName3;


                            Choice4Color = Color.Transparent;
                            Choice4Name = Question.QuestionChoiceName4;
                            QuestionCommentDetail = Question.QuestionCommentDetail;

                            // Grading mirrors GetLoade and NextComand. Example:
                            // QuestionChoiceRight 4 with an answer equal to QuestionChoice4 leaves
                            // choices 1 to 3 transparent, turns Choice4Color green and sets
                            // ResultImage to trueresult.png.
                            if (Question.QuestionChoiceRight == 1)
                            {
                                Choice1Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 2)
                            {
                                Choice2Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 3)
                            {
                                Choice3Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                    {
                                        Choice4Color = Color.Red;
                                    }
                                }
                            }
                            if (Question.QuestionChoiceRight == 4)
                            {
                                Choice4Color = Color.Green;
                                if (Question.BankQuestionAnswerRight == Question.QuestionChoice4)
                                {
                                    ResultImage = "trueresult.png";
                                }
                                else
                                {
                                    ResultImage = "falseresult.png";
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice1)
                                    {
                                        Choice1Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice2)
                                    {
                                        Choice2Color = Color.Red;
                                    }
                                    if (Question.BankQuestionAnswerRight == Question.QuestionChoice3)
                                    {
                                        Choice3Color = Color.Red;
                                    }
                                }
                            }
                        }
                        // Removes the loading popup pushed at the start of this command, whether
                        // or not an earlier question was found.
                        await PopupNavigation.Instance.PopAsync();
                    }
                    catch (Exception)
                    {
                        // The failure path also removes one popup, matching the single push made
                        // at the start of the command.
                        await PopupNavigation.Instance.PopAsync();

                    }
                    
                   
                });
            }
        }



    }
}
