/*
 * Checks the child report in two ways: one flow goes through onboarding, login and the home card,
 * and the others build a ReportViewModel on the UI thread through Search and inspect its lists,
 * pie-chart models and labels. Search launches the host, picks the first subject and, when the
 * month is above zero, the month at that one-based index, then runs the search command. Payment
 * tests record student payments in the host state before the search, so the view model reads them
 * from the server.
 */
using System;
using System.Linq;
using MyCoffeeApp.Views.FPopup;
using OxyPlot;
using OxyPlot.Series;
using Phone;
using QuanoTra.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class ReportTests
    {
        // J23: log in, open a child's card on home, pick a subject and a month, search; another month gives other numbers.
        [Fact]
        public void ParentSearchesAChildsReportByMonthAndSubject()
        {
            using var host = new AppHost();
            host.Launch();
            Finger.Tap("التالى");
            Finger.Tap("التالى");
            Finger.Tap("تصفح");
            Finger.Type("اكتب رقم هاتفك", "01012345678");
            Finger.Type("اكتب كلمة المرور", "123456");
            Finger.Tap("تسجيل دخول");
            // Opening the child's card lands on the report with the first subject already
            // selected.
            Assert.Contains("▾ المادة: الفيزياء", Finger.Tap("أحمد محمد أحمد").Text);
            Finger.Pick("المادة", "الفيزياء");
            Finger.Pick("الشهر", "سبتمبر 9");
            var september = Finger.Tap("بحث").Text;
            // A second search with another month must replace the first month's lectures, exams
            // and notebook.
            Finger.Pick("الشهر", "10 اكتوبر");
            var october = Finger.Tap("بحث").Text;

            Assert.Contains("══ ReportPage ══", september);
            Assert.Contains("81  %", september);
            Assert.Contains("<PlotView حضور 2 | غياب 1>", september);
            Assert.Contains("ملاحظات / بدون عذر", september);
            Assert.Contains("41   /   50", september);
            Assert.Contains("مذكرة فيزياء سبتمبر", september);
            Assert.DoesNotContain("امتحان شهر أكتوبر", september);
            Assert.Contains("86  %", october);
            Assert.Contains("ملاحظات / مريض", october);
            Assert.Contains("45   /   50", october);
            Assert.Contains("مذكرة فيزياء أكتوبر", october);
            Assert.DoesNotContain("امتحان شهر سبتمبر", october);
            Assert.Empty(MainThread.Errors);
        }

        // The report opens on the first subject: a child who takes only that one sees its lectures and exams.
        [Fact]
        public void AChildWithOneSubjectOpensOnIt()
        {
            using var host = new AppHost();
            Xamarin.Essentials.Preferences.Set("FatherFhone", "01012345678");
            host.Home("u1001");
            var report = Finger.Tap("مريم محمد أحمد").Text;

            Assert.Equal("الفيزياء", AppHost.Top<ReportViewModel>().SelectedSubject?.FatherSubjectName);
            Assert.Contains("امتحان الأسبوع الأول", report);
            Assert.Contains("19   /   20", report);
        }

        /// <summary>
        /// The month is one-based, so 9 selects Month[8] and 0 leaves the month unselected;
        /// construction and search both run on the UI thread through host.Ui.
        /// </summary>
        static ReportViewModel Search(AppHost host, int month)
        {
            host.Launch();
            var vm = host.Ui(() => new ReportViewModel(1, 1));
            host.Ui(() =>
            {
                vm.SelectedSubject = vm.Subject[0];
                if (month > 0) vm.SelectedMonth = vm.Month[month - 1];
                vm.BtnSearch.Execute(null);
            });
            return vm;
        }

        /// <summary>
        /// Single and the cast require the model to hold exactly one PieSeries; slice values come
        /// back in series order.
        /// </summary>
        static double[] Slices(PlotModel model) => ((PieSeries)model.Series.Single()).Slices.Select(s => s.Value).ToArray();

        // H1: attendance counts and colours, lecture and exam marks, the total percent (with the bank's fixed 2 of 4).
        [Fact]
        public void ReportCountsAttendanceAndMarksIntoChartsAndPercent()
        {
            using var host = new AppHost();
            var vm = Search(host, 9);

            Assert.Equal(new[] { Color.Green, Color.Red, Color.Green }, vm.StudentLectureView.Select(c => c.ComingTypecolor));
            // The date is compared through ToShortDateString, so the check holds under any
            // culture.
            Assert.Equal(new DateTime(2024, 9, 7).ToShortDateString(), vm.StudentLectureView[1].FatherStudentComingTimeuser);
            Assert.Equal(new double[] { 2, 1 }, Slices(vm.VideosModel));
            Assert.Equal(new double[] { 2, 1 }, Slices(vm.VideosModel1));
            // Both attendance charts have equal slices, yet each must get its own PlotModel rather
            // than one model shared by two charts.
            Assert.NotSame(vm.VideosModel, vm.VideosModel1);
            Assert.Equal(new double[] { 18, 12 }, Slices(vm.ExamVideosModel1));
            Assert.Equal(new double[] { 58, 12 }, Slices(vm.ExamModel));
            Assert.Equal("81  %", vm.totalPercent);
        }

        // H1 payments: the last payment row decides the month; one notebook row per payment row.
        [Theory]
        [InlineData(9, "تم دفع الشهر", "200", new[] { "  تم الدفع" })]
        [InlineData(0, "لم يتم دفع الشهر", "0", new[] { "  تم الدفع", "    لم يتم الدفع" })]
        public void PaidMonthAndNotebooksFollowThePaymentRows(int month, string paymentMonth, string price, string[] notebooks)
        {
            using var host = new AppHost();
            host.State.RecordStudentPayment(1, 9);
            // Both rows are for student 1 and month 9; with September selected one notebook row is
            // expected, and with no month selected two.
            host.State.RecordStudentPayment(1, 9, 1);
            var vm = Search(host, month);

            Assert.Equal(paymentMonth, vm.PaymentMonth);
            Assert.Equal(price, vm.FatherStudentPaymentMonthPrice);
            // A payment date is expected exactly when the price is not "0".
            Assert.Equal(price != "0", vm.FatherStudentPaymentMonthDate != "");
            Assert.Equal(notebooks, vm.StudentPaymentNoteBook.Select(n => n.PaymentNotebook));
            Assert.NotEqual("", vm.StudentPaymentNoteBook[0].FatherStudentPaymentNoteBookDateuser);
        }

        // A failed request closes the loading popup and shows the error popup.
        [Fact]
        public void FailedSearchReplacesTheLoadingPopupWithTheError()
        {
            using var host = new AppHost();
            var vm = Search(host, 9);
            // Stopping the server makes the next request fail.
            host.Server.StopAsync().GetAwaiter().GetResult();
            host.Ui(() => vm.BtnSearch.Execute(null));

            // Single requires the error popup to be the only one left, so the loading popup must
            // already be closed.
            Assert.IsType<ErrorMessagePage>(PopupNavigation.Instance.PopupStack.Single());
            // The first search filled this list, so it being empty shows the failed search cleared
            // it.
            Assert.Empty(vm.StudentLectureView);
        }
    }
}
