/*
 * Loads exams from ApiService.GetAllExame and keeps only those whose ModelStudentExamShow is
 * "show". It rewrites the answer, free and center fields into display labels and groups the exams
 * into one TblExammonth per MonthID in Items. Tapping or selecting an exam runs OnItemSelected,
 * which checks those same labels against the free, center and subscription rules. It then shows an
 * error popup, pushes DetailsExamPage for a new attempt, or pushes AnswerExamPage to review
 * answers. The labels written by GetLoade are the exact strings OnItemSelected compares, so both
 * must change together.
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
    /// View model for exams grouped by month: the bound list holds TblExammonth groups, and each
    /// group's Exams collection holds the tappable TblExam items.
    /// </summary>
    public class AllExameViewModel : BaseViewModel
    {
        /// <summary>
        /// The last selected exam; the SelectedItem setter compares against it to avoid rerunning
        /// navigation for the same object.
        /// </summary>
        private TblExam _selectedItem;
        private string _StudentPay;
        /// <summary>
        /// One group per distinct MonthID, in the order each month first appears in the API result;
        /// cleared and rebuilt on every load.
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
                // An equal item returns before SetProperty and before OnItemSelected, so
                // reselecting does not navigate again.
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);
                // OnItemSelected is async void, so the setter does not wait for its popups or
                // navigation.
                OnItemSelected(value);
            }
        }

        /// <summary>
        /// Decides where a selected exam leads. Model is set on every path that does not return
        /// early, and Model2 records whether the exam is unanswered (new attempt) or answered
        /// (review). Each blocking rule shows an ErrorMessagePage popup and returns.
        /// </summary>
        async void OnItemSelected(TblExam item)
        {
            if (item == null)
                return;
            var Model = "";
            var Model2 = "";
            // Matches the label GetLoade writes when the API's ExamFree is "true", spaces
            // included; all other exams take the paid branch.
            if (item.ExamFree == " مجانى ")
            {
                // Missing preference keys read as the empty default, so free exams are blocked
                // only when both keys hold exactly these values.
                if (Preferences.Get("SettingActiveExamFree", string.Empty) == "false" && Preferences.Get("Active", string.Empty) == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("لم يتم الاشتراك"));
                    return;
                }
                // This is the text GetLoade stores for exams not reported as answered; answered
                // exams hold a mark pair such as "20 / 15" instead.
                if (item.ModelStudentAnswer == "لم يتم الاجابة")
                {
                    // An unanswered exam whose time is reported as over cannot be started.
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
                // Center exams opened by a student with StudentCenter "true" skip the ModelMessage
                // check that the else branch applies.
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
            // Every branch above either sets Model to the open value or returns, so Model2 alone
            // chooses the page from here.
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

                    // DetailsExamPage receives ExamAnswerShow as well as the id and name;
                    // AnswerExamPage below receives only the id and name.
                    await Application.Current.MainPage.Navigation.PushAsync(new DetailsExamPage(item.ExamID, item.ExamAnswerShow, item.ExamName));
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new AnswerExamPage(item.ExamID, item.ExamName));
                }
            }

        }
        public string StudentPay
        {
            get => _StudentPay;
            set
            {
                // An ordinal match skips SetProperty, so unchanged text raises no change
                // notification.
                if (string.Equals(_StudentPay, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _StudentPay, value);
            }
        }
        /// <summary>
        /// Both commands are created here; nothing loads until LoadItemsCommand is executed.
        /// </summary>
        public AllExameViewModel()
        {
            Items = new ObservableCollection<TblExammonth>();
            ItemTapped = new Command<TblExam>(OnItemSelected);
            LoadItemsCommand = new Command(async () => { await GetLoade(); });
        }

        /// <summary>
        /// Rebuilds Items from the API. Each shown exam either joins its month's existing group,
        /// adding 1 to ExamCount, or starts a new group with ExamCount 1. Exceptions are caught
        /// without rethrow, leaving the groups built before the failure, and finally sets IsBusy to
        /// false.
        /// </summary>
        async Task GetLoade()
        {
            try
            {
                // Clearing first makes each load replace the groups rather than append to them.
                Items.Clear();

                // Month ids already grouped; an id is added only right after its group is added to
                // Items, so the two stay in step.
                List<int> month = new List<int>();
                foreach (var category in await ApiService.GetAllExame())
                {
                    // Exams whose ModelStudentExamShow is not "show" are skipped and counted in no
                    // group.
                    if (category.ModelStudentExamShow == "show")
                    {
                        // counts is reset for every exam and is therefore 1 wherever it is used:
                        // four shown exams of one month give that group ExamCount 4.
                        var counts = 0;
                        var ModelStudentAnswer = "";
                        var ExamFree = "";
                        var ExamCenter = "";
                        var Paymnent = "";
                        if (category.ModelStudentAnswer == "تمت الإجابة على الإمتحان")
                        {
                            // The exam mark comes first: ExamMark 20 and StudentMark 15 give "20 /
                            // 15".
                            ModelStudentAnswer = category.ExamMark.ToString() + " / " + category.StudentMark.ToString();
                        }
                        else
                        ModelStudentAnswer = "لم يتم الاجابة";

                        // A flag that is not exactly "true" leaves its label empty, which
                        // OnItemSelected reads as paid or as not a center exam.
                        if (category.ExamFree == "true")
                            ExamFree = " مجانى ";
                        if (category.ExamCenter == "true")
                            ExamCenter = "متاح لطلاب السنتر";

                        // A group's StudentPay comes only from the first exam of its month,
                        // because later exams of that month only join the existing group.
                        if (category.ExamPay == "مدفوع")
                            Paymnent = "مشترك";
                        else
                            Paymnent = "عفوا انت غير مشترك فى هذا الشهر";

                        if (month.Contains(category.MonthID))
                        {
                            counts = counts + 1;
                            // The group is found by comparing Exammonth with MonthID.ToString(),
                            // the same form written when the group was created, so MonthID 3 is
                            // stored and looked up as "3".
                            var CheckMonth = Items.FirstOrDefault(o => o.Exammonth == category.MonthID.ToString());
                            CheckMonth.ExamCount = CheckMonth.ExamCount + counts;
                            // Each TblExam copies the API fields unchanged except
                            // ModelStudentAnswer, ExamCenter and ExamFree, which take the labels
                            // computed above.
                            CheckMonth.Exams.Add(new TblExam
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
                                StudentMark = category.StudentMark
                            });
                        }
                        else
                        {
                            counts = counts + 1;
                            // A new month group starts with this exam as its only member.
                            Items.Add(new TblExammonth
                            {
                                ExamCount = counts,
                                StudentPay = Paymnent,
                                Exammonth = category.MonthID.ToString(),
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
                                StudentMark = category.StudentMark }
                                },

                            });
                            month.Add(category.MonthID);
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
