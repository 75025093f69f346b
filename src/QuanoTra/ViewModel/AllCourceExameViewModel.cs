/*
 * Loads exams from ApiService.GetExamCourse and keeps only those whose ModelStudentExamShow is
 * "show". It rewrites the answer, free and center fields into display labels and groups the exams
 * into one TblExammonth per course name in Items. Tapping or selecting an exam runs
 * OnItemSelected, which checks those same labels against the free, center and subscription rules.
 * It then shows an error popup, pushes DetailsExamPage for a new attempt, or pushes AnswerExamPage
 * to review answers. The labels written by GetLoade are the exact strings OnItemSelected compares,
 * so a change to the text in one method must be matched in the other.
 */
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using QuanoTra.Models;
using QuanoTra.Views.FExames;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    /// <summary>
    /// View model for exams grouped by course: the bound list holds TblExammonth groups, and each
    /// group's Exams collection holds the tappable TblExam items.
    /// </summary>
    public class AllCourceExameViewModel : BaseViewModel
    {
        /// <summary>
        /// The last selected exam; the SelectedItem setter compares against it so that reselecting
        /// the same object does not run the navigation logic again.
        /// </summary>
        private TblExam _selectedItem;
        /// <summary>
        /// One entry per distinct CourseName, in the order each course first appears in the API
        /// result; cleared and rebuilt on every load.
        /// </summary>
        public ObservableCollection<TblExammonth> Items { get; }
        public Command LoadItemsCommand { get; }
        /// <summary>
        /// Passes the tapped exam straight to OnItemSelected, the same handler the SelectedItem
        /// setter uses.
        /// </summary>
        public Command<TblExam> ItemTapped { get; }
        public TblExam SelectedItem
        {
            get => _selectedItem;
            set
            {
                // A repeat assignment of an equal item returns here, before SetProperty raises a
                // change and before OnItemSelected runs.
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);
                // OnItemSelected is async void, so the setter returns at its first await and any
                // exception it raises is not observed here.
                OnItemSelected(value);
            }
        }

        /// <summary>
        /// Decides where a selected exam leads. Model is set on every path that does not return
        /// early, and Model2 records whether the exam is unanswered (new attempt) or answered
        /// (review). Each blocking rule shows an ErrorMessagePage popup and returns without
        /// navigating.
        /// </summary>
        async void OnItemSelected(TblExam item)
        {
            // A null selection does nothing, so clearing the selection is harmless.
            if (item == null)
                return;
            var Model = "";
            var Model2 = "";
            // Matches the label GetLoade writes into ExamFree when the API field is "true",
            // including its surrounding spaces; every other exam takes the paid branch below.
            if (item.ExamFree == " مجانى ")
            {
                // Preferences.Get returns the empty-string default for a missing key, so free
                // exams are blocked only when both keys hold exactly these values.
                if (Preferences.Get("SettingActiveExamFree", string.Empty) == "false" && Preferences.Get("Active", string.Empty) == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("لم يتم الاشتراك"));
                    return;
                }
                // This is the text GetLoade stores for any exam not reported as answered; answered
                // exams instead hold a mark pair such as "20 / 15" and fall to the else branch.
                if (item.ModelStudentAnswer == "لم يتم الاجابة")
                {
                    // An unanswered exam whose time is reported as over can no longer be started.
                    if (item.ModelExamTime == "تم إنتهاء موعد الإمتحان")
                    {
                        await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تم إنتهاء موعد الإمتحان"));
                        return;
                    }
                    Model = "مفتوح";
                    Model2 = "جديد";

                }
                else
                {
                    // Answered exams can be reviewed only when ExamAnswerShow is exactly "yes".
                    if (item.ExamAnswerShow == "yes")
                    {
                        Model = "مفتوح";
                        Model2 = "اجابة";

                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("سيتم فتح الاجابات قريبا من قبل السنتر"));
                        return;
                    }
                }

            }
            else
            {
                // Paid exams require an active account before any per-exam rule is checked.
                if (Preferences.Get("Active", string.Empty) == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("حسابك غير مفعل"));
                    return;
                }
                // The center label is the one GetLoade writes when the API's ExamCenter is "true";
                // center exams opened by a student with StudentCenter "true" skip the ModelMessage
                // check used in the else branch.
                if (item.ExamCenter == "متاح لطلاب السنتر" && Preferences.Get("StudentCenter", string.Empty) == "true")
                {
                    if (item.ModelStudentAnswer == "لم يتم الاجابة")
                    {
                        if (item.ModelExamTime == "تم إنتهاء موعد الإمتحان")
                        {
                            await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تم إنتهاء موعد الإمتحان"));
                            return;
                        }
                        Model = "مفتوح";
                        Model2 = "جديد";
                    }
                    else
                    {
                        if (item.ExamAnswerShow == "yes")
                        {
                            Model = "مفتوح";
                            Model2 = "اجابة";
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("سيتم فتح الاجابات قريبا من قبل السنتر"));
                            return;
                        }
                    }
                }
                else
                {
                    if (item.ModelStudentAnswer == "لم يتم الاجابة")
                    {
                        if (item.ModelExamTime == "تم إنتهاء موعد الإمتحان")
                        {
                            await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تم إنتهاء موعد الإمتحان"));
                            return;
                        }
                        // Outside the center case, a new attempt also needs ModelMessage to equal
                        // the same open value this method assigns to Model.
                        if (item.ModelMessage == "مفتوح")
                        {
                            Model = "مفتوح";
                            Model2 = "جديد";
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("عفوا انت غير مشترك فى هذا الإمتحان"));
                            return;
                        }
                    }
                    else
                    {
                        if (item.ExamAnswerShow == "yes")
                        {
                            Model = "مفتوح";
                            Model2 = "اجابة";
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("سيتم فتح الاجابات قريبا من قبل السنتر"));
                            return;
                        }
                    }

                }
            }
            // Every branch above either sets Model to the open value or returns, so reaching this
            // point means Model2 alone chooses the page.
            if (Model == "مفتوح")
            {
                if (Model2 == "جديد")
                {
                    // Only a new attempt checks connectivity; reviewing answers navigates without
                    // it.
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));
                        return;
                    }

                    // DetailsExamPage receives ExamAnswerShow along with the id and name, while
                    // AnswerExamPage below receives only the id and name.
                    await Application.Current.MainPage.Navigation.PushAsync(new DetailsExamPage(item.ExamID, item.ExamAnswerShow, item.ExamName));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new AnswerExamPage(item.ExamID, item.ExamName));
                }
            }

        }
        /// <summary>
        /// Both commands are created here; nothing is loaded until LoadItemsCommand is executed.
        /// </summary>
        public AllCourceExameViewModel()
        {
            Items = new ObservableCollection<TblExammonth>();
            ItemTapped = new Command<TblExam>(OnItemSelected);
            LoadItemsCommand = new Command(async () => { await GetLoade(); });
        }

        /// <summary>
        /// Rebuilds Items from the API. For each shown exam it computes the labels, then either
        /// appends the exam to its course's existing group and adds 1 to that group's ExamCount, or
        /// creates a new group with ExamCount 1. Exceptions are caught without rethrow, so a failed
        /// load leaves whatever groups were added before the failure, and finally clears IsBusy.
        /// </summary>
        async Task GetLoade()
        {
            IsBusy = true;
            try
            {
                // Clearing first makes each load replace the groups rather than append to them.
                Items.Clear();

                // Course names already grouped; a name is added only right after its group is
                // added to Items, so the two stay in step.
                List<string> courseNames = new List<string>();
                foreach (var category in await ApiService.GetExamCourse())
                {
                    // Exams whose ModelStudentExamShow is anything but "show" are skipped and are
                    // not counted in any group.
                    if (category.ModelStudentExamShow == "show")
                    { 
                        // counts is reset for every exam, so it is 1 wherever it is used below:
                        // three shown exams of one course give that group ExamCount 1, then 2,
                        // then 3.
                        var counts = 0;
                        var ModelStudentAnswer = "";
                        var ExamFree = "";
                        var ExamCenter = "";
                        var Paymnent = "";
                        if (category.ModelStudentAnswer == "تمت الإجابة على الإمتحان")
                        {
                            // The exam mark comes first, then the student mark: ExamMark 20 and
                            // StudentMark 15 give "20 / 15".
                            ModelStudentAnswer = category.ExamMark.ToString() + " / " + category.StudentMark.ToString();
                        }
                        else
                        ModelStudentAnswer = "لم يتم الاجابة";

                        // When a flag is not exactly "true" its label stays empty, and
                        // OnItemSelected then treats the exam as paid or as not a center exam.
                        if (category.ExamFree == "true")
                            ExamFree = " مجانى ";
                        if (category.ExamCenter == "true")
                            ExamCenter = "متاح لطلاب السنتر";

                        // A group's StudentPay comes only from the first exam of its course,
                        // because later exams of that course only join the existing group.
                        if (category.ExamPay == "مدفوع")
                            Paymnent = "مشترك";
                        else
                            Paymnent = "عفوا انت غير مشترك فى هذا الكورس";
                        
                        // Grouping uses exact CourseName string equality, both in this check and
                        // in the FirstOrDefault lookup below.
                        if (courseNames.Contains(category.CourseName))
                        {
                            counts = counts + 1;
                            var courseGroup = Items.FirstOrDefault(o => o.CourseName == category.CourseName );
                            courseGroup.ExamCount = courseGroup.ExamCount + counts;
                            // Each TblExam copies the API fields unchanged except
                            // ModelStudentAnswer, ExamCenter and ExamFree, which take the labels
                            // computed above.
                            courseGroup.Exams.Add(new TblExam
                            {
                                ModelMessage = category.ModelMessage,
                                ExamAnswerShow = category.ExamAnswerShow,
                                ExamID = category.ExamID,
                                ExamName = category.ExamName,
                                ExamTime = category.ExamTime,
                                ExamQuestionCount = category.ExamQuestionCount,
                                ModelStudentAnswer = ModelStudentAnswer,
                                ModelStudentPay = category.ModelStudentPay,
                                CourseID = category.CourseID,
                                ExamAnswerDate = category.ExamAnswerDate,
                                ExamAnswerFinish = category.ExamAnswerFinish,
                                ExamAnswerFinishDetail = category.ExamAnswerFinishDetail,
                                ExamCenter = ExamCenter,
                                ExamVideo = category.ExamVideo,
                                ExamFree = ExamFree,
                                ExamMark = category.ExamMark,
                                ExamPay = category.ExamPay,
                                ExamShow = category.ExamShow,
                                ModelExamCenterText = category.ModelExamCenterText,
                                ModelExamTime = category.ModelExamTime,
                                ModelStudentExamShow = category.ModelStudentExamShow,
                                MonthID = category.MonthID,
                                StudentMark = category.StudentMark,
                                CourseName = category.CourseName
                            });
                        }
                        else
                        {
                            counts = counts + 1;
                            // Exammonth records the MonthID of the course's first shown exam only.
                            Items.Add(new TblExammonth
                            {
                                ExamCount = counts,
                                StudentPay = Paymnent,
                                Exammonth = category.MonthID.ToString(),
                                CourseName = category.CourseName,
                                Exams = new ObservableCollection<TblExam>()
                                {
                                    new TblExam{  ModelMessage = category.ModelMessage,
                                ExamAnswerShow = category.ExamAnswerShow,
                                ExamID = category.ExamID,
                                ExamName = category.ExamName,
                                ExamTime = category.ExamTime,
                                ExamQuestionCount = category.ExamQuestionCount,
                                ModelStudentAnswer = ModelStudentAnswer,
                                ModelStudentPay = category.ModelStudentPay,
                                CourseID = category.CourseID,
                                ExamAnswerDate = category.ExamAnswerDate,
                                ExamAnswerFinish = category.ExamAnswerFinish,
                                ExamAnswerFinishDetail = category.ExamAnswerFinishDetail,
                                ExamCenter = ExamCenter,
                                ExamVideo = category.ExamVideo,
                                ExamFree = ExamFree,
                                ExamMark = category.ExamMark,
                                ExamPay = category.ExamPay,
                                ExamShow = category.ExamShow,
                                ModelExamCenterText = category.ModelExamCenterText,
                                ModelExamTime = category.ModelExamTime,
                                ModelStudentExamShow = category.ModelStudentExamShow,
                                MonthID = category.MonthID,
                                StudentMark = category.StudentMark,
                                CourseName = category.CourseName }
                                },

                            });
                            courseNames.Add(category.CourseName);
                        }

                    }

                }
            }
            catch (Exception)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Only raises IsBusy; it does not start GetLoade itself.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = true;
        }
    }
}
