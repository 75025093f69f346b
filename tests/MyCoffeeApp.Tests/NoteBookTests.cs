/*
 * Drives the notebook screens end to end through an AppHost, tapping labels with Finger and
 * reading back the text of each screen it lands on. Each test starts a fresh host and opens home
 * for a seeded account, and that account decides whether notebooks appear as one list or per unit.
 * The theory overrides that mode by writing the SettingNoteBook setting on the account directly.
 * Assertions combine screen text, the view model on top of navigation, the launcher's last opened
 * link and the main-thread error list.
 */
using System.Linq;
using MyCoffeeApp.ViewModels;
using Phone;
using TutorPortal;
using Xamarin.Essentials;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class NoteBookTests
    {
        // J22, notebook mode with "in": home → notebooks → a free notebook's files → one opens in the app's PDF viewer.
        [Fact]
        public void ParentOpensAFreeNotebooksFileInTheAppViewer()
        {
            using var host = new AppHost();
            host.Home("u1001");
            var list = Finger.Tap("المذكرات").Text;
            var files = Finger.Tap("مذكرة الباب الأول").Text;
            var link = host.State.BaseUrl.TrimEnd('/') + "/files/notebook-1.pdf";
            // The command runs through host.Ui on the top DetailNoteBookViewModel rather than
            // through a tap, and the launcher assertion below checks that this exact link was
            // opened.
            host.Ui(() => AppHost.Top<DetailNoteBookViewModel>().OpenWebCommand.Execute(link));
            // Tapping a file row here opens the in-app viewer, so its screen carries the second
            // file's link.
            var viewer = Finger.Tap("الفصل الثانى").Text;

            Assert.Contains("مذكرة المراجعة", list);
            Assert.Contains("══ DetailNoteBookPage ══", files);
            Assert.Contains("الفصل الأول", files);
            Assert.Contains("══ PDFViewer \"الفصل الثانى\" ══", viewer);
            Assert.Contains(host.State.BaseUrl.TrimEnd('/') + "/files/notebook-2.pdf", viewer);
            // LastOpened holds the first file's link from the executed command, not the viewer's
            // second file, which shows the viewer tap did not go through the launcher.
            Assert.Equal(link, Launcher.LastOpened);
            Assert.Empty(MainThread.Errors);
        }

        // J22, unit mode with "out" (from the profile): units → each unit shows its own notebooks → a file opens through the launcher.
        [Fact]
        public void ParentOpensAUnitsNotebookFileThroughTheLauncher()
        {
            using var host = new AppHost();
            host.Home("u1002");
            var units = Finger.Tap("المذكرات").Text;
            // The second unit is opened first and the first unit after going back, so each unit
            // page must load its own notebooks instead of keeping the previous list.
            var unit2 = Finger.Tap("الباب الثانى").Text;
            Finger.Back();
            var unit1 = Finger.Tap("الباب الأول").Text;
            Finger.Tap("مذكرة الباب الأول");
            // In this mode the file tap goes to the launcher, checked below, rather than to an
            // in-app viewer.
            var files = Finger.Tap("الفصل الأول").Text;

            Assert.DoesNotContain("الباب الثالث", units);
            Assert.Contains("══ NoteBookPage ══", unit2);
            Assert.Contains("مذكرة الباب الثانى", unit2);
            Assert.DoesNotContain("مذكرة المراجعة", unit2);
            Assert.Contains("مذكرة المراجعة", unit1);
            Assert.DoesNotContain("مذكرة الباب الثانى", unit1);
            Assert.Contains("══ DetailNoteBookPage ══", files);
            Assert.Equal(host.State.BaseUrl.TrimEnd('/') + "/files/notebook-1.pdf", Launcher.LastOpened);
            Assert.Empty(MainThread.Errors);
        }

        // J22 offline, unit mode: a unit other than the last one opened shows no notebooks, not that unit's.
        [Fact]
        public void OfflineAnotherUnitShowsNoneOfTheLastUnitsNotebooks()
        {
            using var host = new AppHost();
            host.Home("u1002");
            Finger.Tap("المذكرات");
            Finger.Tap("الباب الثانى");
            Finger.Back();
            // The network goes off only after the second unit's notebooks have loaded, so whatever
            // the first unit shows cannot come from a fresh request, and it must not be the second
            // unit's list.
            Commands.Execute("net off");
            var unit1 = Finger.Tap("الباب الأول").Text;

            Assert.Contains("══ NoteBookPage ══", unit1);
            Assert.DoesNotContain("مذكرة الباب الثانى", unit1);
        }

        // R4 in both lists: price and subscription labels from free, price and payment; a tap opens or is refused.
        [Theory]
        [InlineData("notebook", 1, false, "مجانى", "", "══ DetailNoteBookPage ══")]
        [InlineData("notebook", 3, false, " السعر 25 ج ", "لم يتم الاشتراك", "عفوا , لم يتم الاشتراك")]
        [InlineData("notebook", 3, true, " السعر 25 ج ", "تم الاشتراك", "══ DetailNoteBookPage ══")]
        [InlineData("unit", 2, false, " السعر 40 ج ", "لم يتم الاشتراك", "عفوا , لم يتم الاشتراك")]
        [InlineData("unit", 2, true, " السعر 40 ج ", "تم الاشتراك", "══ DetailNoteBookPage ══")]
        public void NotebooksAreLabelledAndGated(string mode, int noteBookId, bool paid, string price, string open, string outcome)
        {
            using var host = new AppHost();
            // The mode is written on the seeded account before Home, so it is already set when the
            // notebook list loads.
            host.State.Data.Accounts.First(a => a.Id == "u1001").Settings["SettingNoteBook"] = mode;
            // The payment is recorded against this notebook ID before the list is fetched, so the
            // labels reflect it.
            if (paid) host.State.RecordPayment("u1001", PaymentKind.NoteBook, noteBookId);
            host.Home("u1001");
            Finger.Tap("المذكرات");
            if (mode == "unit") Finger.Tap("الباب الثانى");
            // Rows are read from the top view model so the test can pick one by ID and then tap
            // its displayed name.
            var items = mode == "unit" ? AppHost.Top<NoteBookUnitViewModel>().NootItems : AppHost.Top<NoteBookViewModel>().NootItems;
            var item = items.Single(n => n.NoteBookID == noteBookId);
            var screen = Finger.Tap(item.NoteBookName).Text;

            // Price and open labels are compared as one tuple so a failure shows both; the free
            // notebook 1 has an empty open label.
            Assert.Equal((price, open), (item.NoteBookPriceUser, item.NoteBookOpen));
            // The outcome is either the refusal message or the detail page, depending on the paid
            // flag.
            Assert.Contains(outcome, screen);
        }
    }
}
