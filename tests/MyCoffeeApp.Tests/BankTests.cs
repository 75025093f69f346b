/*
 * Drives the app's question bank as a student would: tapping Arabic labels through the units list,
 * a unit's lessons, a lesson's counts page, the paged new questions and the review of answered
 * ones. Each test builds its own AppHost inside a using, so its seeded server state, preferences
 * and cache are fresh and the server stops when the test ends. Home signs a user in by id and
 * launches the app. The tests then check three things: the rendered screen text, the fields of the
 * view model on top of the navigation stack, and the answers the server recorded in BankAnswers.
 */
using System.Linq;
using Phone;
using QuanoTra.ViewModel;
using QuanoTra.Views.FQuestionbank;
using QuanoTra.Views.QustionBank;
using TutorPortal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static MyCoffeeApp.Tests.AppHost;

namespace MyCoffeeApp.Tests
{
    public class BankTests
    {
        /// <summary>
        /// Pushing inside host.Ui runs the navigation on the main thread and lets the page's
        /// loading settle, so the returned text already shows the loaded question.
        /// </summary>
        static string Push(AppHost host, Page page)
        {
            host.Ui(() => Application.Current.MainPage.Navigation.PushAsync(page));
            return Screen.Render().Text;
        }

        // Green, Red or neither for choices 1-4.
        static string Marks(object vm) => string.Concat(Enumerable.Range(1, 4)
            .Select(i => (Color)vm.GetType().GetProperty($"Choice{i}Color").GetValue(vm))
            .Select(c => c == Color.Green ? "G" : c == Color.Red ? "R" : "-"));

        // J19: home → bank → a free unit → its lessons (an empty lesson hidden) → the counts page.
        [Fact]
        public void StudentOpensAFreeUnitsLessonAndSeesItsCounts()
        {
            // The lesson is added before Home so that the app's first load of the bank already
            // sees a lesson with no questions in unit 1.
            using var host = new AppHost();
            host.State.Data.Lessons.Add(new Lesson { LessonID = 9, UnitID = 1, Name = "درس بلا اسئلة" });
            host.Home("u1001");
            Finger.Tap("بنك الاسئلة");
            var lessons = Finger.Tap("الباب الأول").Text;
            var counts = Finger.Tap("قانون أوم").Text;

            Assert.Contains("══ LessonBankPage ══", lessons);
            Assert.Contains("قانونا كيرشوف", lessons);
            Assert.DoesNotContain("درس بلا اسئلة", lessons);
            Assert.Contains("══ TypQuestionBankPage ══", counts);
            var vm = Top<TypQuestionBankPageViewModel>();
            // The values are compared in the order new, old, right, wrong; this test expects three
            // new questions and no saved answers for u1001.
            Assert.Equal(new[] { "3", "0", "0", "0" }, new[] { vm.CountNew, vm.Countold, vm.CountRight, vm.CountWrong });
            Assert.Empty(MainThread.Errors);
        }

        // J20 in unit mode (from the profile): the unit opens its counts; skip one, one right, one wrong; the counts follow.
        [Fact]
        public void StudentSkipsOneAnswersOneRightAndOneWrong()
        {
            using var host = new AppHost();
            // This uses a separate account, u1002, and the server answers are later filtered by
            // it, so any seeded answers of other accounts do not affect the check.
            host.Home("u1002");
            Finger.Tap("بنك الاسئلة");
            Finger.Tap("الباب الأول");
            Finger.Tap("اسئلة لم يتم حلها");
            // Skipping question 1 records nothing on the server; the next step picks a choice on
            // question 2 and saves it.
            Finger.Tap("تخطى");
            Finger.Tap("3 أمبير");
            var right = Finger.Tap("حفظ").Text;
            // Tapping outside dismisses the result popup, which otherwise stays over the question.
            Finger.Tap("outside");
            Finger.Tap("التالى");
            Finger.Tap("تربيعية");
            var wrong = Finger.Tap("حفظ").Text;
            MainThread.Wait(2.5);
            // Going back returns to the counts page, and the counts are read from it after the
            // answers were saved.
            Finger.Back();

            Assert.Contains("الاجابة صحيحة", right);
            Assert.Contains("الاجابة خطأ", wrong);
            // Only the two saves reach the server: question 2 with choice 3 and question 3 with
            // choice 4. Question 1, which was skipped, has no record.
            Assert.Equal(new[] { (2, 3), (3, 4) }, host.State.BankAnswers.Where(b => b.AccountId == "u1002").Select(b => (b.QuestionID, b.Choice)));
            var vm = Top<TypQuestionBankPageViewModel>();
            Assert.Equal(new[] { "3", "2", "1", "1" }, new[] { vm.CountNew, vm.Countold, vm.CountRight, vm.CountWrong });
            Assert.Empty(MainThread.Errors);
        }

        // J21: step through the answered questions with right/wrong and the explanation video.
        [Fact]
        public void StudentReviewsAnsweredQuestionsAndTheirExplanation()
        {
            using var host = new AppHost();
            // Both answers are seeded before launch so that the review finds them. Choice 3 on
            // question 2 is graded right and choice 4 on question 3 is graded wrong.
            host.State.BankAnswers.Add(new BankAnswer { BankQuestionAnswerID = 1, AccountId = "u1001", QuestionID = 2, Choice = 3 });
            host.State.BankAnswers.Add(new BankAnswer { BankQuestionAnswerID = 2, AccountId = "u1001", QuestionID = 3, Choice = 4 });
            host.Home("u1001");
            Finger.Tap("بنك الاسئلة");
            Finger.Tap("الباب الأول");
            Finger.Tap("قانون أوم");
            var first = Finger.Tap("اسئلة تم حلها").Text;
            // The explanation opens the video page, and Back returns to the same review question
            // before moving on.
            var video = Finger.Tap("للشرح").Text;
            Finger.Back();
            var second = Finger.Tap("التالى").Text;
            var back = Finger.Tap("السابق").Text;

            Assert.Contains("السؤال رقم2", first);
            Assert.Contains("<image trueresult.png>", first);
            Assert.Contains("══ VedioShowPage ══", video);
            Assert.Contains("/files/explain-ohm.html", video);
            Assert.Contains("السؤال رقم3", second);
            Assert.Contains("<image falseresult.png>", second);
            Assert.DoesNotContain("للشرح", second);
            Assert.DoesNotContain("التالى", second);
            Assert.Contains("السؤال رقم2", back);
            Assert.Empty(MainThread.Errors);
        }

        // R3: price and subscription labels, the account's global block, empty units hidden, and what a tap opens.
        [Theory]
        [InlineData("true", "yes", false, 1, "مجانى", "", "══ LessonBankPage ══")]
        [InlineData("true", "yes", false, 2, " السعر 50 ج ", "لم يتم الاشتراك", "عفوا , لم يتم الاشتراك")]
        [InlineData("true", "yes", true, 2, " السعر 50 ج ", "تم الاشتراك", "══ LessonBankPage ══")]
        [InlineData("false", "no", false, 1, "مجانى", "لم يتم الاشتراك", "عفوا , لم يتم الاشتراك")]
        [InlineData("true", "no", false, 1, "مجانى", "", "══ LessonBankPage ══")]
        public void BankUnitsAreLabelledAndGated(string bankFree, string active, bool paid, int unitId, string price, string open, string outcome)
        {
            using var host = new AppHost();
            // The account's settings are changed before Home, so the profile load at start-up
            // stores these values.
            var settings = host.State.Data.Accounts.First(a => a.Id == "u1001").Settings;
            settings["SettingActiveBankQuestionFree"] = bankFree;
            settings["Active"] = active;
            // Recording a payment for the unit makes it count as subscribed; the third row shows
            // that paid unit 2 opens.
            if (paid) host.State.RecordPayment("u1001", PaymentKind.Unit, unitId);
            host.Home("u1001");
            Finger.Tap("بنك الاسئلة");
            var units = Top<AllQuestionBankViewModel>().Items;
            var unit = units.Single(u => u.UnitID == unitId);
            // Tapping the unit's name either opens its lessons or shows the not-subscribed
            // message, depending on the row.
            var screen = Finger.Tap(unit.UnitName).Text;

            // This holds in every row: unit 3 and any unit without questions never appear in the
            // list.
            Assert.DoesNotContain(units, u => u.QuestionCount == 0 || u.UnitID == 3);
            // In the fourth row the bank-free setting is "false". Unit 1 keeps its free price
            // label but is marked not subscribed, and tapping it is refused. In the fifth row,
            // Active "no" on its own still lets free unit 1 open.
            Assert.Equal((price, open), (unit.UnitPriceUser, unit.QuestionOpen));
            Assert.Contains(outcome, screen);
        }

        // G2: a saved answer is right only when it is the right choice's value; the save and the review agree.
        [Theory]
        [InlineData("الأوم", "الاجابة صحيحة", "-G--", "trueresult.png")]
        [InlineData("الوات", "الاجابة خطأ", "-G-R", "falseresult.png")]
        public void SavedAnswerIsGradedAgainstTheRightChoice(string pick, string message, string marks, string image)
        {
            using var host = new AppHost();
            host.Home("u1001");
            // The page is pushed directly with the arguments 1, 1, skipping the bank menus.
            Push(host, new NewQustionBankPage(1, 1));
            Finger.Tap(pick);
            var saved = Finger.Tap("حفظ").Text;
            var vm = Top<NewQuestionBankViewModel>();
            // The review page is pushed on top, so vm still refers to the new-question page's
            // model read before it.
            Push(host, new AnswerQuestionBankPage(1, 1));
            var review = Top<AnswerQuestionBankViewModel>();

            Assert.Contains(message, saved);
            // The right choice, the second, is always green. A wrong pick adds red on the picked
            // choice: "الوات" is the fourth choice, giving "-G-R".
            Assert.Equal(marks, Marks(vm));
            Assert.Equal(message == "الاجابة صحيحة" ? 1 : 0, vm.AnswerRight);
            Assert.Equal(marks, Marks(review));
            Assert.Equal(image, review.ResultImage);
        }

        // B2: save needs a choice; next and previous at the ends; a saved question comes back read-only, a skipped one open.
        [Fact]
        public void NewQuestionsNavigateByIdKeepingSavedAndSkippedStates()
        {
            using var host = new AppHost();
            host.Home("u1001");
            // The test starts on question 1, where no previous button is shown.
            var start = Push(host, new NewQustionBankPage(1, 1));
            var vm = Top<NewQuestionBankViewModel>();
            // Saving with nothing chosen shows the warning popup, and the tap outside closes it.
            var unchosen = Finger.Tap("حفظ").Text;
            Finger.Tap("outside");
            Finger.Tap("تخطى");
            Finger.Tap("3 أمبير");
            Finger.Tap("حفظ");
            Finger.Tap("outside");
            // Question 3 is the last one, so it offers save but no skip.
            var last = Finger.Tap("التالى").Text;
            Finger.Tap("طردية");
            // A choice made on question 3 is left unsaved when the student moves back.
            var saved = Finger.Tap("السابق").Text;
            var savedMarks = Marks(vm);
            // A value of 0 shows that the choice made on question 3 was cleared by moving away
            // from it.
            var chosenAfterMove = vm.ResultQuestin;
            // Question 1 was skipped earlier, so it comes back open, with no marks and with save
            // and skip available.
            var skipped = Finger.Tap("السابق").Text;
            var skippedMarks = Marks(vm);
            Finger.Tap("تخطى");
            // Skipping question 1 leads to saved question 2, and next leads on to question 3,
            // which is still unsaved.
            var again = Finger.Tap("التالى").Text;

            Assert.Contains("السؤال رقم1", start);
            Assert.DoesNotContain("السابق", start);
            Assert.Contains("يرجى اختيار الاجابه اولا", unchosen);
            Assert.Contains("السؤال رقم3", last);
            Assert.DoesNotContain("تخطى", last);
            Assert.Contains("حفظ", last);
            Assert.Contains("السؤال رقم2", saved);
            Assert.DoesNotContain("حفظ", saved);
            Assert.Contains("التالى", saved);
            Assert.Equal("--G-", savedMarks);
            Assert.Equal(0, chosenAfterMove);
            Assert.Contains("السؤال رقم1", skipped);
            Assert.Contains("حفظ", skipped);
            Assert.Contains("تخطى", skipped);
            Assert.DoesNotContain("السابق", skipped);
            Assert.Equal("----", skippedMarks);
            Assert.Contains("السؤال رقم3", again);
            Assert.Contains("حفظ", again);
            Assert.Empty(MainThread.Errors);
        }
    }
}
