using System.Linq;
using Phone;
using MyCoffeeApp.Services;
using QuanoTra.ViewModel;
using QuanoTra.Views.FExames;
using TutorPortal;
using Xamarin.Forms;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class LectureTests
    {
        static Page TopPage() => MainThread.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Last());

        // home → lectures (monthly tab) → a month's lectures.
        static string Month(AppHost host, string userId, int month)
        {
            host.Home(userId);
            Finger.Tap("المحاضرات");
            return Finger.Tap("شهر " + month).Text;
        }

        // J14: the monthly tab lists the server's lectures under their month; a free one opens its details.
        [Fact]
        public void StudentOpensAFreeMonthlyLecture()
        {
            using var host = new AppHost();
            var month = Month(host, "u1001", 9);
            var details = Finger.Tap("شدة التيار").Text;

            Assert.Contains("قانون أوم", month);
            Assert.Contains("══ DetailsVediosPage ══", details);
            Assert.Contains("ملخص المحاضرة الأولى", details);
            Assert.Empty(MainThread.Errors);
        }

        // J15: the courses tab groups the lectures by course; a free course lecture without an exam opens, its exam row leads nowhere.
        [Fact]
        public void StudentOpensAFreeCourseLecture()
        {
            using var host = new AppHost();
            host.Home("u1001");
            Finger.Tap("المحاضرات");
            var courses = Finger.Tap("كورســـات").Text;
            Finger.Tap("مقدمة الكهربية");
            var exam = Finger.Tap("لا يوجد إمتحان لهذه المحاضره").Text;

            Assert.Contains("كورس المراجعة النهائية عدد المحاضرات : 1 لم يتم الاشتراك فى هذا الكورس", courses.Replace("\n  ", " "));
            Assert.Contains("كورس الكهربية", courses);
            Assert.Contains("══ DetailsVediosPage ══", exam);
            Assert.Contains("مقدمة الكورس", exam);
            Assert.Empty(MainThread.Errors);
        }

        // J16: a lecture's videos open in the player (server video) or the web page (link), its file in the PDF viewer.
        [Fact]
        public void StudentOpensALecturesVideosAndFile()
        {
            using var host = new AppHost();
            var url = host.State.BaseUrl.TrimEnd('/') + "/files/";
            Month(host, "u1001", 9);
            Finger.Tap("شدة التيار");
            var player = Finger.Tap("شرح شدة التيار").Text;
            Finger.Back();
            var web = Finger.Tap("حل تمارين").Text;
            Finger.Back();
            var file = Finger.Tap("ملخص المحاضرة الأولى").Text;

            Assert.Contains("<VideoPlayer " + url + "video-1.mp4>", player);
            Assert.Contains("══ VedioShowPage ══", web);
            Assert.Contains("<web " + url + "video-2.html>", web);
            Assert.Contains("══ PDFViewer \"ملخص المحاضرة الأولى\" ══", file);
            Assert.Contains("<web " + url + "lecture-1.pdf>", file);
            Assert.Empty(MainThread.Errors);
        }

        // J16 with files downloaded ("out"): a file the server no longer has shows the failed download.
        [Fact]
        public void AFailedFileDownloadIsShown()
        {
            using var host = new AppHost();
            host.State.Data.Accounts.First(a => a.Id == "u1001").Settings["SettingNoteBookOpen"] = "out";
            host.State.Data.Lectures[0].Files[0].Link = "/files/missing.pdf";
            Month(host, "u1001", 9);
            Finger.Tap("شدة التيار");
            var screen = Finger.Tap("ملخص المحاضرة الأولى").Text;

            Assert.Contains("══ popup ErrorMessagePage ══", screen);
            Assert.Empty(MainThread.Errors);
        }

        // J17: the lecture's exam is taken with one question left, saved, graded; the details then show the score and open the answers.
        [Fact]
        public void StudentTakesALecturesExamAndSeesTheAnswers()
        {
            using var host = new AppHost();
            Month(host, "u1001", 9);
            Finger.Tap("شدة التيار");
            Finger.Tap("لم يتم الاجابة");
            Finger.Tap("الزمن");
            var confirm = Finger.Tap("حفظ").Text;
            Finger.Tap("نعم");
            var answers = AppHost.Top<LectureExameAnswerViewModel>();
            var video = Finger.Tap("تشغيل فيديو شرح الامتحان").Text;
            Finger.Back();
            MainThread.Wait(1);
            var details = Finger.Back().Text;
            var again = Finger.Tap("2 / 1").Text;

            Assert.Contains("يوجد بعض الاسئلة لم يتم حلها", confirm);
            var attempt = host.State.FindAttempt("u1001", "lecture", 1);
            Assert.True(attempt.Submitted);
            Assert.Equal("student", attempt.AnswerSaved);
            Assert.Equal(new[] { (1101, 1), (1102, 0) }, attempt.Choices.OrderBy(c => c.Key).Select(c => (c.Key, c.Value)));
            Assert.Equal((2, 1, 1), (answers.QustionCount, answers.AnswerRight, answers.wronganswer));
            Assert.Contains("/files/exam-explain.html>", video);
            Assert.Contains("══ DetailsVediosPage ══", details);
            Assert.Contains("══ LectureAnswerExamPage ══", again);
            Assert.Empty(MainThread.Errors);
        }

        // J17: time up saves the lecture's exam by itself; a save the server can't be reached for shows
        // its error and keeps the exam open.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ALecturesExamIsSavedAtTimeUpOrShowsTheFailedSave(bool timeUp)
        {
            using var host = new AppHost();
            Month(host, "u1001", 9);
            Finger.Tap("شدة التيار");
            Finger.Tap("لم يتم الاجابة");
            var vm = AppHost.Top<LectureExameViewModel>();
            Finger.Tap("الزمن");
            if (timeUp) host.Ui(() => { vm.Minutes = 0; vm.Second = 2; });
            else { Finger.Tap("حفظ"); AppDetail.ApiUrl = "http://127.0.0.1:1/api"; }
            var screen = timeUp ? Screen.Render().Text : Finger.Tap("نعم").Text;
            MainThread.Wait(3.5);

            var attempt = host.State.FindAttempt("u1001", "lecture", 1);
            Assert.Equal(timeUp, attempt.Submitted);
            Assert.Equal(timeUp ? "timer" : null, attempt.AnswerSaved);
            if (!timeUp) Assert.Contains("══ popup ErrorMessagePage ══", screen);
            Assert.IsType(timeUp ? typeof(LectureAnswerExamPage) : typeof(LectureExamPage), TopPage());
            Assert.Empty(MainThread.Errors);
        }

        // J18: the free videos come from the server; choosing one plays it on the page, full screen hides the list.
        [Fact]
        public void StudentPlaysFreeVideosOnThePage()
        {
            using var host = new AppHost();
            var url = host.State.BaseUrl.TrimEnd('/') + "/files/";
            host.Home("u1001");
            var list = Finger.Tap("فيديوهات مجانية").Text;
            var link = Finger.Tap("نصائح للمذاكرة").Text;
            var server = Finger.Tap("حل امتحان العام الماضى").Text;
            var web = MainThread.Run(() => (WebView)TopPage().FindByName("WbView"));
            MainThread.Run(() => ((xamarinchatsr.Controls.FullScreenEnabledWebView)web).EnterFullScreenCommand.Execute(null));
            var full = Screen.Render().Text;
            MainThread.Run(() => ((xamarinchatsr.Controls.FullScreenEnabledWebView)web).ExitFullScreenCommand.Execute(null));

            Assert.Equal(new[] { "شرح شدة التيار", "حل تمارين", "مقدمة", "نصائح للمذاكرة", "حل امتحان العام الماضى" },
                AppHost.Top<AllVediosFreeViewModel>().Items.Select(v => v.LectureVideoName));
            Assert.DoesNotContain("<VideoPlayer", list);
            Assert.Contains("<web " + url + "video-2.html>", link);
            Assert.Contains("<VideoPlayer " + url + "video-1.mp4>", server);
            Assert.DoesNotContain("<web", server);
            Assert.DoesNotContain("قائمة الفديوهات", full);
            Assert.Contains("قائمة الفديوهات", Screen.Render().Text);
            Assert.Empty(MainThread.Errors);
        }

        // R2: free (blocked only for an inactive account with free lectures off), centre (centre students), paid, refused.
        [Theory]
        [InlineData("u1001", 9, "قانون أوم", "", 0, "لم يتم الاشتراك فى هذه المحاضرة")]
        [InlineData("u1001", 9, "قانون أوم", "", 9, "══ DetailsVediosPage ══")]
        [InlineData("u1001", 9, "قانون أوم", "no", 9, "حسابك غير مفعل")]
        [InlineData("u1001", 9, "شدة التيار", "no", 0, "لم يتم الاشتراك")]
        [InlineData("u1002", 10, "المغناطيسية", "", 0, "══ DetailsVediosPage ══")]
        [InlineData("u1001", 10, "المغناطيسية", "", 0, "لم يتم الاشتراك فى هذه المحاضرة")]
        public void LectureAccessFollowsFreeCentreAndPayment(string userId, int month, string lecture, string active, int paidMonth, string outcome)
        {
            using var host = new AppHost();
            if (active != "")
            {
                var settings = host.State.Data.Accounts.First(a => a.Id == userId).Settings;
                settings["Active"] = active;
                settings["SettingActiveLectureFree"] = "false";
            }
            host.State.RecordPayment(userId, PaymentKind.Month, paidMonth);
            Month(host, userId, month);

            Assert.Contains(outcome, Finger.Tap(lecture).Text);
        }

        // The month groups: server order, one group per month with its lecture count, the payment text of its first lecture and the markers.
        [Fact]
        public void MonthlyLecturesAreGroupedByMonth()
        {
            using var host = new AppHost();
            host.State.RecordPayment("u1001", PaymentKind.Month, 10);
            Month(host, "u1001", 9);
            var vm = MainThread.Run(() => (AllVediosViewModel)((TabbedPage)TopPage()).CurrentPage.BindingContext);

            Assert.Equal(new[] { ("9", 2, "لم يتم الاشتراك فى هذا الشهر"), ("10", 1, "مشترك") }, vm.Items.Select(m => (m.Lecturemonth, m.LectureCount, m.StudentPay)));
            Assert.Equal(new[] { (1, " مجانى ", ""), (2, "", "") }, vm.Items[0].Lecture.Select(l => (l.LectureID, l.LectureFree, l.LectureCenter)));
            Assert.Equal("متاح لطلاب السنتر", vm.Items[1].Lecture.Single().LectureCenter);
        }
    }
}
