/*
 * Shows a flat list of exams from ApiService.GetAllExameFree, keeping only those whose
 * ModelStudentExamShow is "show" and rewriting the answer, free and center fields into display
 * labels. Selecting or tapping an exam runs OnItemSelected, which first applies the subscription
 * preference check and then the answered, time and answer-visibility rules. It then pushes
 * DetailsExamPage for a new attempt or AnswerExamPage for review, or shows an error popup when a
 * rule blocks. The unanswered label written by GetLoade is the exact value OnItemSelected tests.
 */
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using QuanoTra.Models;
using QuanoTra.Views.FExames;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class AllExameFreeViewModel : BaseViewModel
    {
        private TblExam _selectedItem;
        private string _StudentPay;
        /// <summary>
        /// Flat list in API order, cleared and refilled on each load.
        /// </summary>
        public ObservableCollection<TblExam> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command<TblExam> ItemTapped { get; }
        public TblExam SelectedItem
        {
            get => _selectedItem;
            set
            {
                // An equal item returns before SetProperty and before OnItemSelected, so selecting
                // the same exam again does not navigate again.
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }
        /// <summary>
        /// Async void handler shared by ItemTapped and the SelectedItem setter; every blocking rule
        /// shows an ErrorMessagePage popup and returns without navigating.
        /// </summary>
        async void OnItemSelected(TblExam item)
        {

            if (item == null)
                return;
            // Applied to every exam in this list; missing preference keys read as the empty
            // default and do not block.
            if (Preferences.Get("SettingActiveExamFree", string.Empty) == "false" && Preferences.Get("Active", string.Empty) == "no")
            {
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("لم يتم الاشتراك"));
                return;
            }
            // Stored before the remaining checks, so it is updated even when a later rule shows a
            // popup and returns.
            AppDetail.ExamTime = item.ExamTime;
            var Model = "";
            var Model2 = "";
            // Unanswered exams take the new-attempt path unless their time has ended; answered
            // ones hold a mark pair and need ExamAnswerShow "yes" to be reviewed.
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
            // Both non-returning branches set Model to the open value, so Model2 alone decides
            // between the two pages.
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
                // An ordinal match skips SetProperty, so no change notification is raised for
                // unchanged text.
                if (string.Equals(_StudentPay, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _StudentPay, value);
            }
        }

        public AllExameFreeViewModel()
        {
            Items = new ObservableCollection<TblExam>();
            ItemTapped = new Command<TblExam>(OnItemSelected);
            LoadItemsCommand = new Command(async () => { await GetLoade(); });
        }

        /// <summary>
        /// Each shown exam becomes one TblExam in Items. Exceptions from the API or the loop are
        /// caught without rethrow, leaving the exams added before the failure, and finally clears
        /// IsBusy.
        /// </summary>
        async Task GetLoade()
        {
            IsBusy = true;

            try
            {
                Items.Clear();
                foreach (var category in await ApiService.GetAllExameFree())
                {
                    if (category.ModelStudentExamShow == "show")
                    {
                        var ModelStudentAnswer = "";
                        var ExamFree = "";
                        var ExamCenter = "";
                        if (category.ModelStudentAnswer == "تمت الإجابة على الإمتحان")
                        {
                            // The exam mark comes first: ExamMark 10 and StudentMark 7 give "10 /
                            // 7".
                            ModelStudentAnswer = category.ExamMark.ToString() + " / " + category.StudentMark.ToString();
                        }
                        else
                        ModelStudentAnswer = "لم يتم الاجابة";

                        // A flag that is not exactly "true" leaves its label empty.
                        if (category.ExamFree == "true")
                            ExamFree = " مجانى ";
                        if (category.ExamCenter == "true")
                            ExamCenter = "متاح لطلاب السنتر";

                        // API fields are copied unchanged apart from the three computed labels.
                        Items.Add(new TblExam
                        {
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
                }
            }
            catch (System.Exception)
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
