/*
 * Drives a question-bank screen for one unit and lesson. It loads the questions from ApiService
 * and shows one at a time through bound properties. It saves the student's pick, colours the
 * choices green or red, and lets the student move forward or back. GetLoade fills Items and shows
 * the lowest QuestionID; NextComand and LastComand then step to the next higher or lower ID, and
 * SaveComand posts the answer and records it on the matching item. QustionID keys the current
 * item, count tracks the 1-based position that drives the previous and next buttons, and each
 * item's TypeChoice and ChoiceNewID let a revisited question redraw its saved result.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.ViewModels;
using QuanoTra.Models;
using MyCoffeeApp.Services;
using MyCoffeeApp.Views;
using MyCoffeeApp.Views.FPopup;
using Newtonsoft.Json;
using Octane.Xamarin.Forms.VideoPlayer;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuanoTra.Views.FPopup;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace QuanoTra.ViewModel
{
    /// <summary>
    /// Most bindable values sit in private fields behind setters that return early on equal values,
    /// so the view is notified only when a value actually changes. The commands rewrite the same
    /// display fields every time the current question changes.
    /// </summary>
    public class NewQuestionBankViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for Items; it holds the questions loaded by GetLoade, and the commands
        /// look up the current question in it by QustionID.
        /// </summary>
        private ObservableCollection<TblQuestion> items;

        public Command LoadItemsCommand { get; }

        /// <summary>
        /// The question list exposed to the view; GetLoade clears it and refills it in place rather
        /// than assigning a new collection.
        /// </summary>
        public ObservableCollection<TblQuestion> Items
        {
            get => this.items;
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check:
                // assigning the same instance again is ignored, while any other instance replaces
                // the field and raises a change named Items.
                if (object.Equals(this.Items, value))
                    return;
                this.items = value;
                this.OnPropertyChanged("Items");
            }
        }
        /// <summary>
        /// The unit and lesson passed to the constructor; GetLoade only reads them as the arguments
        /// for ApiService.GetQuestionNew.
        /// </summary>
        private int GlobalUnitID;
        private int GlobalLessonID;

        /// <summary>
        /// The 1-based position of the shown question among the loaded ones. GetLoade sets it to 1,
        /// NextComand raises it and LastComand lowers it. It only decides whether the previous and
        /// next buttons show; the question itself is picked by QustionID.
        /// </summary>
        private int count = 0;
        private int Questioncount = 0;

        string _QustionCount;
        /// <summary>
        /// Heading text for the current question: a fixed prefix followed by either the unit-wide
        /// or the lesson-wide question number, depending on the SettingBankQuestion preference.
        /// </summary>
        public string QustionCount
        {
            get { return _QustionCount; }
            set
            {
                if (string.Equals(_QustionCount, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _QustionCount, value);
            }
        }

        private int _QustionID;
        /// <summary>
        /// The QuestionID of the question on screen. It is the key for finding the matching item in
        /// Items, the ID sent with a saved answer, and the pivot for finding the next higher or
        /// lower ID.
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
        /// <summary>
        /// Text of the current question, copied from the item whenever the shown question changes.
        /// </summary>
        public string QuestionName
        {
            get { return _QuestionName; }
            set
            {
                if (string.Equals(_QuestionName, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _QuestionName, value);
            }
        }

        /// <summary>
        /// Labels for the choice slots. The loading and navigation code fills slots 1 to 4 only;
        /// Choice5Name and Choice6Name are never assigned in this class.
        /// </summary>
        string _Choice1Name;
        public string Choice1Name
        {
            get { return _Choice1Name; }
            set
            {
                if (string.Equals(_Choice1Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice1Name, value);
            }
        }

        string _Choice2Name;
        public string Choice2Name
        {
            get { return _Choice2Name; }
            set
            {
                if (string.Equals(_Choice2Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice2Name, value);
            }
        }

        string _Choice3Name;
        public string Choice3Name
        {
            get { return _Choice3Name; }
            set
            {
                if (string.Equals(_Choice3Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice3Name, value);
            }
        }

        string _Choice4Name;
        public string Choice4Name
        {
            get { return _Choice4Name; }
            set
            {
                if (string.Equals(_Choice4Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice4Name, value);
            }
        }

        string _Choice5Name;
        public string Choice5Name
        {
            get { return _Choice5Name; }
            set
            {
                if (string.Equals(_Choice5Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice5Name, value);
            }
        }

        string _Choice6Name;
        public string Choice6Name
        {
            get { return _Choice6Name; }
            set
            {
                if (string.Equals(_Choice6Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Choice6Name, value);
            }
        }

        private int _ResultQuestin;
        /// <summary>
        /// The value of the choice the student picked, where 0 means nothing is picked yet. This
        /// class only resets it to 0 or reads it, so a selection has to arrive through this public
        /// setter. It is compared with the QuestionChoice1 to QuestionChoice4 values, not with slot
        /// numbers.
        /// </summary>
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

        private int _AnswerRight;
        /// <summary>
        /// The result of the last save: 1 when the picked value matched the correct slot's value,
        /// otherwise 0. SaveComand uses it to choose between its two result popups.
        /// </summary>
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

        private int _wronganswer;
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

        private bool _Visible;
        /// <summary>
        /// Shows the save button. It is backed by _Visible, which is a different field from the
        /// plain Visible property below.
        /// </summary>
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

        /// <summary>
        /// A plain auto-property with no change notification; it does not share state with
        /// SaveVisible.
        /// </summary>
        public bool Visible { get; set; }
        private bool _NextVisible;
        /// <summary>
        /// Shows the forward button. It is hidden once count reaches the number of loaded
        /// questions.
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

        private bool _LastVisible;
        /// <summary>
        /// Shows the back button. It is hidden whenever count is at 1.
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
        /// The forward button's caption, which also works as state. When it holds the same text
        /// that NextComand compares against, the current question has not been saved, so moving on
        /// records it as skipped; after a save, or on a question with a stored answer, it holds the
        /// other caption.
        /// </summary>
        public string NextName
        {
            get { return _NextName; }
            set
            {
                if (string.Equals(_NextName, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _NextName, value);
            }
        }

        Color _Choice1Color;
        /// <summary>
        /// Background colour of choice slots 1 to 4. Transparent is neutral, Green marks the
        /// correct slot, and Red marks the slot the student picked when it was wrong.
        /// </summary>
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

        /// <summary>
        /// Sets up the screen for one unit and lesson, starts loading, and picks which content view
        /// the page shows from a stored device preference.
        /// </summary>
        public NewQuestionBankViewModel(int UnitID,int LessonID)
        {
            GlobalUnitID = UnitID;
            GlobalLessonID = LessonID;
            Items = new ObservableCollection<TblQuestion>();
            // The returned task is not awaited, so the constructor goes on and sets the view flags
            // while loading may still be running. Any failure is handled inside GetLoade's own
            // catch.
            GetLoade();
            // Preferences.Get returns string.Empty when DeviInfo is missing, so any device other
            // than one stored as iOS gets the web-view branch. The two flags are always set to
            // opposite values.
            if (Preferences.Get("DeviInfo", string.Empty) == "iOS")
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
        /// Loads the questions for GlobalUnitID and GlobalLessonID and shows the one with the
        /// lowest QuestionID. It resets the button state and count so that navigation starts at
        /// position 1.
        /// </summary>
        private async Task GetLoade()
        {
            try
            {
                // A new question starts out savable and skippable. The back button stays hidden
                // because position 1 has nothing before it.
                SaveVisible = NextVisible = true;
                LastVisible = false;
                NextName = "تخطى";
                // Shows a loading popup while the service call runs. The success path removes it
                // with PopAllAsync and the catch removes it with PopAsync.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                Items.Clear();
                List<TblQuestion> response = await ApiService.GetQuestionNew(GlobalUnitID, GlobalLessonID);
                // PopAllAsync dismisses every open popup, not only the loading page pushed above.
                await PopupNavigation.Instance.PopAllAsync(true);
                // Questions are shown in ascending QuestionID order, and the first one shown is
                // position 1.
                count = 1;
                foreach (var question in response)
                {
                    Questioncount = Questioncount + 1;
                    // Each service item is copied field by field. ChoiceNewID 0 and an empty
                    // TypeChoice mark it as neither saved nor skipped, which is the state that
                    // NextComand and LastComand treat as still answerable.
                    Items.Add(new TblQuestion()
                    {
                        QuestionChoice1 = question.QuestionChoice1,
                        QuestionChoice2 = question.QuestionChoice2,
                        QuestionChoice3 = question.QuestionChoice3,
                        QuestionChoice4 = question.QuestionChoice4,
                        QuestionChoice5 = question.QuestionChoice5,
                        QuestionChoice6 = question.QuestionChoice6,
                        QuestionChoiceName1 = question.QuestionChoiceName1,
                        QuestionChoiceName2 = question.QuestionChoiceName2,
                        QuestionChoiceName3 = question.QuestionChoiceName3,
                        QuestionChoiceName4 = question.QuestionChoiceName4,
                        QuestionChoiceName5 = question.QuestionChoiceName5,
                        QuestionChoiceName6 = question.QuestionChoiceName6,
                        QuestionChoiceRight = question.QuestionChoiceRight,
                        QuestionID = question.QuestionID,
                        QuestionImage = question.QuestionImage,
                        InsertImage = question.InsertImage,
                        QuestionName = question.QuestionName,
                        QuestionLessonCount = question.QuestionLessonCount,
                        QuestionUnitCount = question.QuestionUnitCount,
                        QuestionComment = question.QuestionComment,
                        QuestionCommentDetail = question.QuestionCommentDetail,
                        QuestionVisible = question.QuestionVisible,
                        LessonID = question.LessonID,
                        StageID = question.StageID,
                        UnitID = question.UnitID,
                        BankType = question.BankType,
                        ChoiceNewID = 0,
                        TypeChoice = "",
                    });
                }
                // With no questions there is nothing to show, so all three buttons are hidden and
                // no display field is set.
                if (Items.Count == 0)
                {
                    SaveVisible = NextVisible = LastVisible = false;
                    return;
                }
                // The lowest ID is chosen rather than the first item in the list, which matches
                // the ascending-ID walk of NextComand and LastComand. FirstOrDefault cannot return
                // null here because the list is not empty.
                TblQuestion first = Items.OrderBy(x => x.QuestionID).FirstOrDefault();
                QustionID = first.QuestionID;
                QuestionName = first.QuestionName;
                // A missing SettingBankQuestion preference reads as string.Empty, so any value
                // other than unit uses the lesson-wide number.
                if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                {
                    QustionCount = " السؤال رقم" + first.QuestionUnitCount;
                }
                else
                {
                    QustionCount = " السؤال رقم" + first.QuestionLessonCount;
                }
                // Clears any green or red left over from an earlier question before the choice
                // labels are set.
                Choice1Color = Color.Transparent;
                Choice1Name = first.QuestionChoiceName1;
                Choice2Color = Color.Transparent;
                Choice2Name = first.QuestionChoiceName2;
                Choice3Color = Color.Transparent;
                Choice3Name = first.QuestionChoiceName3;
                Choice4Color = Color.Transparent;
                Choice4Name = first.QuestionChoiceName4;
                // With exactly one question, position 1 is also the last one, so there is nothing
                // to move forward to.
                if (count == Items.Count)
                {
                    NextVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Removes the top popup, normally the loading page, and then shows the exception
                // text in an error page.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.ToString()), true);
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. The command checks that a choice is
        /// picked, saves it through the service, marks the item as saved, colours the slots and
        /// shows a result popup.
        /// </summary>
        public ICommand SaveComand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // A ResultQuestin of 0 means no choice has been picked; an error popup is
                        // shown and no loading popup is pushed, so nothing has to be popped.
                        if (ResultQuestin == 0)
                        {
                            await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("يرجى اختيار الاجابه اولا"), true);
                            return;
                        }
                        await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                        // ChekNetWorkConnection comes from the base class. When it returns false,
                        // control falls through to the pop and the error popup after this block.
                        if (await ChekNetWorkConnection())
                        {
                            // The saved record carries the picked value, the current question's ID
                            // and the userId preference, with string.Empty when that preference is
                            // missing. A false result takes the error branch, which shows
                            // ResultMessage.Message.
                            if (await ApiService.SaveQuestionAnswer(new TblBankAnswer()
                            {
                                BankQuestionAnswerRight = ResultQuestin,
                                QuestionID = QustionID,
                                StudentID = Preferences.Get("userId", string.Empty),
                            }))
                            {
                                // A saved question cannot be saved again from this screen, and
                                // NextComand and LastComand keep the button hidden when they later
                                // revisit it.
                                SaveVisible = false;
                                int AnswerRighttotal = 0;
                                // The item that matches QustionID is updated so that later visits
                                // can redraw this answer from TypeChoice and ChoiceNewID.
                                TblQuestion current = Items.FirstOrDefault(x => x.QuestionID == QustionID);
                                // Any TypeChoice other than empty or the skip text makes
                                // NextComand and LastComand redraw the stored answer instead of
                                // allowing another save.
                                current.TypeChoice = "حفظ";
                                current.ChoiceNewID = ResultQuestin;
                                // QuestionChoiceRight names the correct slot (1 to 4), and the
                                // slot values are compared with the picked value. For example,
                                // with right = 2, values 31, 32, 33 and 34, and a pick of 33, slot
                                // 2 turns green, slot 3 turns red and the total stays 0. A pick of
                                // 32 instead turns slot 2 green and makes the total 1.
                                if (current.QuestionChoiceRight == 1)
                                {
                                    Choice1Color = Color.Green;
                                    if (ResultQuestin == current.QuestionChoice1)
                                    {
                                        AnswerRighttotal++;
                                    }
                                    else
                                    {
                                        if (ResultQuestin == current.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (current.QuestionChoiceRight == 2)
                                {
                                    Choice2Color = Color.Green;
                                    if (ResultQuestin == current.QuestionChoice2)
                                    {
                                        AnswerRighttotal++;
                                    }
                                    else
                                    {
                                        if (ResultQuestin == current.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (current.QuestionChoiceRight == 3)
                                {
                                    Choice3Color = Color.Green;
                                    if (ResultQuestin == current.QuestionChoice3)
                                    {
                                        AnswerRighttotal++;
                                    }
                                    else
                                    {
                                        if (ResultQuestin == current.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                // A QuestionChoiceRight outside 1 to 4 matches none of the four
                                // blocks, so no slot is coloured and AnswerRight ends up 0.
                                if (current.QuestionChoiceRight == 4)
                                {
                                    Choice4Color = Color.Green;
                                    if (ResultQuestin == current.QuestionChoice4)
                                    {
                                        AnswerRighttotal++;
                                    }
                                    else
                                    {
                                        if (ResultQuestin == current.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (ResultQuestin == current.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                    }
                                }
                                // The total is at most 1 because only one of the four blocks can
                                // match a given QuestionChoiceRight.
                                AnswerRight = AnswerRighttotal;
                                // Switches the forward caption from the skip text, so NextComand
                                // will not mark this saved question as skipped.
                                NextName = "التالى";
                                // For example, with 3 questions at count 2, both the back and
                                // forward buttons show, and at count 3 the forward button hides.
                                // At count 1 the forward button is left as it was unless this is
                                // the only question.
                                if (count > 1)
                                {
                                    LastVisible = true;
                                    if (count < Items.Count)
                                    {
                                        NextVisible = true;
                                    }
                                    else
                                    {
                                        NextVisible = false;
                                    }
                                }
                                else
                                {
                                    LastVisible = false;
                                    if (count == Items.Count)
                                    {
                                        NextVisible = false;
                                    }
                                }
                                // Removes the loading popup before the result popup is pushed, so
                                // the result popup is the only one on screen.
                                await PopupNavigation.Instance.PopAllAsync(true);
                                // Because AnswerRight is 1 only on a correct pick, this chooses
                                // between the correct and wrong result popups.
                                if (AnswerRight != 0)
                                {
                                    await PopupNavigation.Instance.PushAsync(new ResultExam("الاجابة صحيحة"), true);
                                }
                                else
                                {
                                    await PopupNavigation.Instance.PushAsync(new ResultExam("الاجابة خطأ"), true);
                                }
                                return;
                            }
                            else
                            {
                                // A failed save leaves SaveVisible and the item unchanged, so the
                                // student can try again.
                                await PopupNavigation.Instance.PopAllAsync(true);
                                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ResultMessage.Message), true);
                                return;
                            }
                        }
                        // Reached only when the network check failed. This pops the loading popup
                        // and then shows a fixed connection error.
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                    }
                    catch (Exception ex)
                    {
                        // Pops the top popup and shows the exception text in a plain alert rather
                        // than an error page.
                        await PopupNavigation.Instance.PopAsync(true);
                        await DisplayAlert("", ex?.ToString(), "ok");
                    }
                });
            }
        }

        /// <summary>
        /// Each read builds a new Command. The command marks an unsaved current question as
        /// skipped, advances count and shows the next higher QuestionID, redrawing its saved result
        /// if it has one.
        /// </summary>
        public ICommand NextComand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                        // The skip caption means the current question was not saved, so it is
                        // recorded as skipped with no chosen value. After a save the caption
                        // differs, and the item keeps its saved mark.
                        if (NextName == "تخطى")
                        {
                            TblQuestion current = Items.FirstOrDefault(x => x.QuestionID == QustionID);
                            current.TypeChoice = "تخطى";
                            current.ChoiceNewID = 0;
                        }
                        // Clears the pending pick so that SaveComand on the next question requires
                        // a fresh selection.
                        ResultQuestin = 0;
                        // count goes up before the lookup, whether or not a higher ID exists.
                        count = count + 1;
                        // Navigation follows ascending QuestionID, not list position, so the
                        // service's order has no effect. With IDs 10, 12 and 15 and the student on
                        // 12, this picks 15. When no higher ID exists, next is null and the
                        // screen keeps the current question.
                        TblQuestion next = Items.OrderBy(x => x.QuestionID).Where(x => x.QuestionID > QustionID).FirstOrDefault();
                        if(next != null)
                        {
                            QustionID = next.QuestionID;
                            QuestionName = next.QuestionName;
                            // Uses the same unit-or-lesson numbering rule as GetLoade, so the
                            // heading stays consistent while moving through the list.
                            if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                            {
                                QustionCount = " السؤال رقم" + next.QuestionUnitCount;
                            }
                            else
                            {
                                QustionCount = " السؤال رقم" + next.QuestionLessonCount;
                            }
                            Choice1Color = Color.Transparent;
                            Choice1Name = next.QuestionChoiceName1;
                            Choice2Color = Color.Transparent;
                            Choice2Name = next.QuestionChoiceName2;
                            Choice3Color = Color.Transparent;
                            Choice3Name = next.QuestionChoiceName3;
                            Choice4Color = Color.Transparent;
                            Choice4Name = next.QuestionChoiceName4;
                            // Any question reached by moving forward has one before it, so the
                            // back button shows.
                            LastVisible = true;
                            // An unanswered or skipped question can still be saved, so the save
                            // button returns and the caption goes back to the skip text.
                            if (next.TypeChoice == "" || next.TypeChoice == "تخطى")
                            {
                                SaveVisible = NextVisible = true;
                                NextName = "تخطى";
                            }
                            else
                            {
                                // A saved question is shown read-only with its stored result. The
                                // forward button is shown here and may be hidden again by the
                                // count check below.
                                SaveVisible = false;
                                NextVisible = true;
                                NextName = "التالى";
                                // Repeats SaveComand's colouring but uses the stored ChoiceNewID
                                // and leaves AnswerRight untouched. For example, with right = 1,
                                // values 5, 6, 7 and 8, and a stored 8, slot 1 turns green and
                                // slot 4 turns red.
                                if (next.QuestionChoiceRight == 1)
                                {
                                    Choice1Color = Color.Green;
                                    // A stored correct pick needs nothing beyond the green already
                                    // set on the correct slot.
                                    if (next.ChoiceNewID == next.QuestionChoice1)
                                    {

                                    }
                                    else
                                    {
                                        if (next.ChoiceNewID == next.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (next.QuestionChoiceRight == 2)
                                {
                                    Choice2Color = Color.Green;
                                    if (next.ChoiceNewID == next.QuestionChoice2)
                                    {

                                    }
                                    else
                                    {
                                        if (next.ChoiceNewID == next.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (next.QuestionChoiceRight == 3)
                                {
                                    Choice3Color = Color.Green;
                                    if (next.ChoiceNewID == next.QuestionChoice3)
                                    {

                                    }
                                    else
                                    {
                                        if (next.ChoiceNewID == next.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (next.QuestionChoiceRight == 4)
                                {
                                    Choice4Color = Color.Green;
                                    if (next.ChoiceNewID == next.QuestionChoice4)
                                    {

                                    }
                                    else
                                    {
                                        if (next.ChoiceNewID == next.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (next.ChoiceNewID == next.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                    }
                                }
                            }
                            // At the last position there is no higher ID to go to, so the forward
                            // button hides even after the state chosen above.
                            if (count == Items.Count)
                            {
                                NextVisible = false;
                            }
                        }
                        // Pops only the loading popup pushed at the start of this command.
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    catch (Exception ex)
                    {
                        // Whatever the exception, the same fixed connection error page is shown
                        // after the top popup is popped.
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                    }
                });
            }
        }

        /// <summary>
        /// Each read builds a new Command. The command lowers count, shows the next lower
        /// QuestionID, and uses the same rules as NextComand to decide between allowing a save and
        /// redrawing the saved result.
        /// </summary>
        public ICommand LastComand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
                        // Position 1 is the floor. Landing on 1, or already being there, hides the
                        // back button.
                        if (count > 1)
                        {
                            count = count - 1;
                            // Sets the caption before the previous question is known; the branches
                            // below overwrite it with the skip text when that question is
                            // unanswered or skipped.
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
                        // A pick made on the question being left is dropped and not saved.
                        ResultQuestin = 0;
                        // This is the mirror of NextComand's lookup: the highest ID below the
                        // current one. With IDs 10, 12 and 15 and the student on 15, it picks 12.
                        // When none exists, the screen keeps the current question.
                        TblQuestion previous = Items.OrderByDescending(x => x.QuestionID).Where(x => x.QuestionID < QustionID).FirstOrDefault();
                        if(previous != null)
                        {
                            QustionID = previous.QuestionID;
                            QuestionName = previous.QuestionName;
                            if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                            {
                                QustionCount = " السؤال رقم" + previous.QuestionUnitCount;
                            }
                            else
                            {
                                QustionCount = " السؤال رقم" + previous.QuestionLessonCount;
                            }
                            Choice1Color = Color.Transparent;
                            Choice1Name = previous.QuestionChoiceName1;
                            Choice2Color = Color.Transparent;
                            Choice2Name = previous.QuestionChoiceName2;
                            Choice3Color = Color.Transparent;
                            Choice3Name = previous.QuestionChoiceName3;
                            Choice4Color = Color.Transparent;
                            Choice4Name = previous.QuestionChoiceName4;
                            // A previous question that was never saved, or was skipped, can be
                            // answered again. Its item is not changed here; only NextComand marks
                            // skips.
                            if (previous.TypeChoice == "" || previous.TypeChoice == "تخطى")
                            {
                                SaveVisible = NextVisible = true;
                                NextName = "تخطى";
                            }
                            else
                            {
                                SaveVisible = false;
                                // There is always a later question to return to from here, so the
                                // forward button shows; unlike NextComand, this command has no
                                // count check.
                                NextVisible = true;
                                NextName = "التالى";
                                if (previous.QuestionChoiceRight == 1)
                                {
                                    Choice1Color = Color.Green;
                                    if (previous.ChoiceNewID == previous.QuestionChoice1)
                                    {

                                    }
                                    else
                                    {
                                        if (previous.ChoiceNewID == previous.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (previous.QuestionChoiceRight == 2)
                                {
                                    Choice2Color = Color.Green;
                                    if (previous.ChoiceNewID == previous.QuestionChoice2)
                                    {

                                    }
                                    else
                                    {
                                        if (previous.ChoiceNewID == previous.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (previous.QuestionChoiceRight == 3)
                                {
                                    Choice3Color = Color.Green;
                                    if (previous.ChoiceNewID == previous.QuestionChoice3)
                                    {

                                    }
                                    else
                                    {
                                        if (previous.ChoiceNewID == previous.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice4)
                                        {
                                            Choice4Color = Color.Red;
                                        }
                                    }
                                }
                                if (previous.QuestionChoiceRight == 4)
                                {
                                    Choice4Color = Color.Green;
                                    if (previous.ChoiceNewID == previous.QuestionChoice4)
                                    {

                                    }
                                    else
                                    {
                                        if (previous.ChoiceNewID == previous.QuestionChoice1)
                                        {
                                            Choice1Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice2)
                                        {
                                            Choice2Color = Color.Red;
                                        }
                                        if (previous.ChoiceNewID == previous.QuestionChoice3)
                                        {
                                            Choice3Color = Color.Red;
                                        }
                                    }
                                }
                            }
                        }
                        // Pops the loading popup on both paths, including when no previous
                        // question was found.
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                    catch (Exception ex)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                    }
                });
            }
        }

        /// <summary>
        /// One of two opposite flags set once in the constructor from the DeviInfo preference,
        /// which decide how the page shows its content.
        /// </summary>
        bool _VisibleWebView;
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

        /// <summary>
        /// The opposite of VisibleWebView: it is true only when DeviInfo is stored as iOS.
        /// </summary>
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
    }
}
