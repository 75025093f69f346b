using System.Linq;
using Phone;
using QuanoTra.ViewModel;
using QuanoTra.Views.FExames;
using TutorPortal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static MyCoffeeApp.Tests.AppHost;

namespace MyCoffeeApp.Tests
{
    public class ExamTests
    {
        static Page TopPage() => MainThread.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Last());

        static T Tab<T>() => (T)MainThread.Run(() => ((TabbedPage)TopPage()).CurrentPage.BindingContext);

        // home → exams → the monthly or course tab → a month's ("شهر 9") or course's card opened.
        static Screen Group(AppHost host, string userId, string group)
        {
            host.Home(userId);
            Finger.Tap("الامتحانات");
            Finger.Tap(group.StartsWith("شهر") ? "امتحانات شهرية" : "امتحانات كورسات");
            return Finger.Tap(group);
        }

        // The student's submitted attempt with these (question, chosen value) pairs, as the exam page posts it.
        static void Answered(AppHost host, string userId, int examId, params (int Question, int Choice)[] choices)
        {
            var s = host.State;
            lock (s)
            {
                var t = s.Sit(userId, "exam", examId);
                s.Submit("exam", choices.Select(c => (t.AttemptID, c.Question, c.Choice, "student")), a => ExamEndpoints.FindExam(s, a.ItemID).Questions);
            }
        }

        // J9: the months with their exam counts and payment text; a month's paid exam is refused with its message.
        [Fact]
        public void StudentIsRefusedAPaidMonthlyExam()
        {
            using var host = new AppHost();
            var month = Group(host, "u1001", "شهر 9");
            var refused = Finger.Tap("امتحان شهر سبتمبر لم").Text;

            Assert.Equal("شهر 9 عدد الامتحانات : 2 عفوا انت غير مشترك فى هذا الشهر", month.Find("شهر 9").Text);
            Assert.StartsWith("امتحان شهر سبتمبر المجانى لم يتم الاجابة الاسئلة : 3 سؤال", month.Find("المجانى").Text);
            Assert.Contains("══ popup ErrorMessagePage ══", refused);
            Assert.Contains("عفوا انت غير مشترك فى هذا الإمتحان", refused);
            Assert.Empty(MainThread.Errors);
        }

        // J10: the course tab groups the exams by course; a free course exam opens for taking.
        [Fact]
        public void StudentOpensAFreeCourseExam()
        {
            using var host = new AppHost();
            var course = Group(host, "u1001", "كورس المراجعة النهائية");
            var exam = Finger.Tap("امتحان المراجعة المجانى").Text;

            Assert.Equal("عدد الامتحانات 2 كورس المراجعة النهائية عفوا انت غير مشترك فى هذا الكورس", course.Find("كورس المراجعة النهائية").Text);
            Assert.Contains("امتحان المراجعة الأول", course.Text);
            Assert.Contains("══ DetailsExamPage ══", exam);
            Assert.Contains("يقاس فرق الجهد بوحدة", exam);
            Assert.Empty(MainThread.Errors);
        }

        // J11: the free exams from home with their state; a finished one is refused, an open one opens for taking.
        [Fact]
        public void StudentOpensAFreeExamFromHome()
        {
            using var host = new AppHost();
            host.Home("u1001");
            var list = Finger.Tap("امتحانات مجانية");
            var names = Top<AllExameFreeViewModel>().Items.Select(e => e.ExamName).ToList();
            var ended = Finger.Tap("(انتهى)").Text;
            Finger.Tap("░ outside");
            var exam = Finger.Tap("اختبر نفسك").Text;

            Assert.Equal(new[] { "امتحان شهر سبتمبر المجانى", "امتحان أكتوبر المجانى (انتهى)", "امتحان المراجعة المجانى", "اختبر نفسك (مجانى)" }, names);
            Assert.Contains("لم يتم الاجابة عدد الاسئلة : 2 وقت الامتحان : 5 دقيقة", list.Find("اختبر نفسك").Text);
            Assert.Contains("تم إنتهاء موعد الإمتحان", ended);
            Assert.Contains("══ DetailsExamPage ══", exam);
            Assert.Contains("الموصلات الجيدة للكهرباء", exam);
            Assert.Empty(MainThread.Errors);
        }

        // J12: a free exam taken: the clock runs, one answer right, one wrong, one left; the save warns of it, the server grades it, the answers follow.
        [Fact]
        public void StudentTakesAnExamLeavingOneQuestion()
        {
            using var host = new AppHost();
            Group(host, "u1001", "شهر 9");
            var exam = Finger.Tap("امتحان شهر سبتمبر المجانى").Text;
            var vm = Top<DetailsExameViewModel>();
            Finger.Tap("الأمبير");
            Finger.Tap("المقاومة");
            MainThread.Wait(1);
            var confirm = Finger.Tap("حفظ").Text;
            var answers = Finger.Tap("نعم").Text;

            Assert.Contains("10 : 0", exam);
            Assert.Equal(9, vm.Minutes);
            Assert.Contains("تنبيه **** يوجد بعض الاسئلة لم يتم حلها, هل تريد حفظ الامتحان", confirm);
            var attempt = host.State.FindAttempt("u1001", "exam", 1);
            Assert.Equal("student", attempt.AnswerSaved);
            Assert.Equal(new[] { (101, 1), (102, 2), (103, 0) }, attempt.Choices.OrderBy(c => c.Key).Select(c => (c.Key, c.Value)));
            Assert.Contains("══ AnswerExamPage ══", answers);
            Assert.Contains("اجمالى الاسئلة\n3\nاجابات صحيحة\n1\nاجابات خطأ\n2", answers);
            Assert.Empty(MainThread.Errors);
        }

        // J13: an answered exam opens its answers from the list, with the exam's explanation video and a question's comment video.
        [Fact]
        public void StudentOpensAnAnsweredExamsVideos()
        {
            using var host = new AppHost();
            var url = host.State.BaseUrl.TrimEnd('/') + "/files/";
            Answered(host, "u1001", 1, (101, 1), (102, 2));
            Group(host, "u1001", "شهر 9");
            var answers = Finger.Tap("3 / 1").Text;
            var video = Finger.Tap("تشغيل فيديو شرح الامتحان").Text;
            Finger.Back();
            var comment = Finger.Tap("اضغط هنا").Text;

            Assert.Contains("══ AnswerExamPage ══", answers);
            Assert.Contains("<web " + url + "exam-explain.html>", video);
            Assert.Contains("══ VedioShowPage ══", comment);
            Assert.Contains("<web " + url + "explain-ohm.html>", comment);
            Assert.Empty(MainThread.Errors);
        }

        // R1: paid, centre student, past its end, answered with the answers held back, an inactive account (free exams off), offline.
        [Theory]
        [InlineData("u1001", "شهر 9", "امتحان شهر سبتمبر لم", "paid", "══ DetailsExamPage ══")]
        [InlineData("u1002", "شهر 10", "(السنتر)", "", "══ DetailsExamPage ══")]
        [InlineData("u1001", "شهر 10", "(انتهى)", "", "تم إنتهاء موعد الإمتحان")]
        [InlineData("u1001", "كورس المراجعة النهائية", "امتحان المراجعة المجانى", "answered", "سيتم فتح الاجابات قريبا من قبل السنتر")]
        [InlineData("u1001", "شهر 9", "امتحان شهر سبتمبر لم", "inactive", "حسابك غير مفعل")]
        [InlineData("u1001", "شهر 9", "امتحان شهر سبتمبر المجانى", "inactive", "لم يتم الاشتراك")]
        [InlineData("u1001", "شهر 9", "امتحان شهر سبتمبر المجانى", "offline", "تعذر الاتصال بالانترنت")]
        public void ExamAccessFollowsFreeCentrePaymentAndAnswers(string userId, string group, string exam, string state, string outcome)
        {
            using var host = new AppHost();
            var settings = host.State.Data.Accounts.First(a => a.Id == userId).Settings;
            if (state == "inactive") { settings["Active"] = "no"; settings["SettingActiveExamFree"] = "false"; }
            if (state == "paid") host.State.RecordPayment(userId, PaymentKind.Month, 9);
            if (state == "answered") Answered(host, userId, 7, (701, 1));
            Group(host, userId, group);
            if (state == "offline") MainThread.Run(() => Connectivity.SetNetworkAccess(NetworkAccess.None));
            var screen = Finger.Tap(exam).Text;
            // Back online while this test's server runs: the view models of earlier tests reload on it too.
            host.Ui(() => Connectivity.SetNetworkAccess(NetworkAccess.Internet));

            Assert.Contains(outcome, screen);
        }

        // L1: shown exams only, grouped by month and by course in server order, counts, the payment text, the score and the markers.
        [Fact]
        public void ExamListsAreGroupedWithScoresAndMarkers()
        {
            using var host = new AppHost();
            host.State.RecordPayment("u1001", PaymentKind.Month, 10);
            Answered(host, "u1001", 1, (101, 1), (102, 3));
            Group(host, "u1001", "شهر 9");
            var months = Tab<AllExameViewModel>();
            Finger.Tap("امتحانات كورسات");
            var courses = Tab<AllCourceExameViewModel>();

            Assert.Equal(new[] { ("9", 2, "عفوا انت غير مشترك فى هذا الشهر"), ("10", 2, "مشترك") }, months.Items.Select(m => (m.Exammonth, m.ExamCount, m.StudentPay)));
            Assert.Equal(new[] { (1, "3 / 2", " مجانى ", ""), (2, "لم يتم الاجابة", "", "") },
                months.Items[0].Exams.Select(e => (e.ExamID, e.ModelStudentAnswer, e.ExamFree, e.ExamCenter)));
            Assert.Equal(new[] { (3, "متاح لطلاب السنتر"), (4, "") }, months.Items[1].Exams.Select(e => (e.ExamID, e.ExamCenter)));
            Assert.Equal(new[] { ("كورس المراجعة النهائية", 2, "عفوا انت غير مشترك فى هذا الكورس") }, courses.Items.Select(c => (c.CourseName, c.ExamCount, c.StudentPay)));
        }

        // G1: the right choice is green; a wrong choice is red and not counted; an unanswered question counts as wrong, with no red.
        [Theory]
        [InlineData(1, 1, "Green,,,")]
        [InlineData(3, 0, "Green,,Red,")]
        [InlineData(0, 0, "Green,,,")]
        public void AnswersAreColouredAndCounted(int choice, int right, string colours)
        {
            using var host = new AppHost();
            Answered(host, "u1001", 4, (401, choice));
            Group(host, "u1001", "شهر 10");
            Finger.Tap("(انتهى)");
            var vm = Top<DetailsExameAnswerViewModel>();
            var q = vm.Items.Single();
            string Name(Color c) => c == Color.Green ? "Green" : c == Color.Red ? "Red" : "";

            Assert.Equal(colours, string.Join(",", new[] { q.Choice1Color, q.Choice2Color, q.Choice3Color, q.Choice4Color }.Select(Name)));
            Assert.Equal((1, right, 1 - right), (vm.QustionCount, vm.AnswerRight, vm.wronganswer));
        }

        // T1: the clock stops at 0:00; time up saves as "timer", with the save confirmation open or not.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TimeUpSavesByItself(bool confirmation)
        {
            using var host = new AppHost();
            host.Home("u1001");
            Finger.Tap("امتحانات مجانية");
            Finger.Tap("اختبر نفسك");
            var vm = Top<DetailsExameViewModel>();
            host.Ui(() => { vm.Minutes = 0; vm.Second = 2; });
            if (confirmation) Finger.Tap("حفظ");
            MainThread.Wait(3.5);

            var attempt = host.State.FindAttempt("u1001", "exam", 8);
            Assert.True(attempt.Submitted);
            Assert.Equal("timer", attempt.AnswerSaved);
            Assert.Equal((0, 0), (vm.Minutes, vm.Second));
            Assert.IsType<AnswerExamPage>(TopPage());
            Assert.Empty(MainThread.Errors);
        }
    }
}
