using System;
using System.Linq;
using Phone;
using QuanoTra.ViewModel;
using Rg.Plugins.Popup.Services;
using TutorPortal;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class HomeTests
    {
        // A signed-in parent starting the app: the flyout main page with home.
        static Screen Home(AppHost host, string userId = "u1001", string phone = "01012345678")
        {
            Preferences.Set("FatherFhone", phone);
            return host.Home(userId);
        }

        static string Card(Screen screen, string name) => screen.Tappables.Single(t => t.Text.Contains("الطالب / " + name)).Text;

        static Page TopPage() => DevicePlatform.VisiblePages().Last();

        // J4: the profile's settings stored, the badge, a child's card opens that child's report,
        // back on home asks before closing, "لا" closes the question and "نعم" closes the app.
        [Fact]
        public void HomeStoresTheSettingsAndOpensAChildsReport()
        {
            using var host = new AppHost();
            var home = Home(host, "u1002", "01198765432");
            var badge = home.Find("Notification.png").Text;
            Finger.Tap("يوسف خالد حسن");
            var report = MainThread.Run(TopPage);
            Finger.Back();
            var question = Finger.Back().Text;
            Finger.Tap("لا");
            var open = PopupNavigation.Instance.PopupStack.Count;
            Finger.Back();
            Finger.Tap("نعم");

            Assert.EndsWith(" 2", badge);
            Assert.Equal(new[] { "yes", "true", "unit", "unit", "out", "onedevice" },
                new[] { "Active", "StudentCenter", "SettingBankQuestion", "SettingNoteBook", "SettingNoteBookOpen", "SignOut" }.Select(k => Preferences.Get(k, "")));
            Assert.Equal(3, Assert.IsType<ReportViewModel>(report.BindingContext).GlobalStudentID);
            Assert.Contains("هل تريداغلاق التطبيق؟", question);
            Assert.Equal(0, open);
            Assert.True(DevicePlatform.Quit);
            Assert.Empty(MainThread.Errors);
        }

        // Every button and tap of home opens its page.
        [Theory]
        [InlineData("الامتحانات", "ExamTabbedPage1")]
        [InlineData("المحاضرات", "VedioTabbedPage")]
        [InlineData("امتحانات مجانية", "FreeExamsPage")]
        [InlineData("Carosal1.jpg", "FreeExamsPage")]
        [InlineData("فيديوهات مجانية", "FreeVedioPage")]
        [InlineData("بنك الاسئلة", "AllQustionBankPage")]
        [InlineData("المذكرات", "UnitNoteBookPage")]
        [InlineData("التقرير", "ReportPage")]
        [InlineData("عن المدرس", "TeacherPage")]
        [InlineData("Logo.png", "TeacherPage")]
        [InlineData("بياناتى", "ProfilePage")]
        [InlineData("التنبيهات", "NotificationPage")]
        [InlineData("Notification.png", "NotificationPage")]
        [InlineData("Chat.png", "ChatPage")]
        public void EveryHomeButtonOpensItsPage(string button, string page)
        {
            using var host = new AppHost();
            Home(host);
            Finger.Tap(button);

            Assert.Contains(MainThread.Run(DevicePlatform.VisiblePages), p => p.GetType().Name == page);
        }

        // J5: the menu shows the user's name; its entries open home and the notebooks.
        [Fact]
        public void MenuShowsTheNameAndOpensItsPages()
        {
            using var host = new AppHost();
            Preferences.Set("userName", "01012345678");
            Home(host);
            var menu = Finger.Tap("☰ menu").Text;
            var notebooks = Finger.Tap("المذكرات").Text;
            Finger.Back();
            Finger.Tap("☰ menu");
            Finger.Tap("الرئيسية");
            var home = MainThread.Run(() => Application.Current.MainPage.Navigation.NavigationStack.Last());

            Assert.Contains("══ MasterPage", menu);
            Assert.Contains("01012345678", menu);
            Assert.Contains("══ UnitNoteBookPage ══", notebooks);
            Assert.IsType<MyCoffeeApp.Views.HomePage>(home);
        }

        // J6: the welcome line and the server's notifications; a pull brings a new one; seen, the badge is 0.
        [Fact]
        public void NotificationsShowTheServersListAndRefresh()
        {
            using var host = new AppHost();
            Home(host);
            var list = Finger.Tap("Notification.png").Text;
            host.State.Data.Notifications.Add(new Notification { NotificationID = 99, StageID = 0, Title = "تنبيه", Message = "تم تأجيل حصة الخميس", Date = DateTime.Now });
            MainThread.Wait(1.2);
            var refreshed = Finger.Refresh().Text;
            Finger.Back();
            MainThread.Wait(1.2);
            var badge = Finger.Refresh().Find("Notification.png").Text;

            Assert.Contains("اهلا ومرحبا بكم", list);
            Assert.Contains("تبدأ مجموعات الترم الأول يوم السبت", list);
            Assert.DoesNotContain("تم تأجيل حصة الخميس", list);
            Assert.Contains("تم تأجيل حصة الخميس", refreshed);
            Assert.EndsWith(" 0", badge);
        }

        // "هذا الحساب غير موجود" forgets the user and starts again on login.
        [Fact]
        public void GoneAccountSendsTheUserBackToLogin()
        {
            using var host = new AppHost();
            var screen = Home(host, "u9999");
            MainThread.Wait(4.5);

            Assert.Contains("عفوا , هذا الحساب غير موجود", screen.Text);
            Assert.Equal("", Preferences.Get("userId", "x"));
            Assert.Contains("══ LoginPage ══", Screen.Render().Text);
        }

        // A child in two groups is one card with both groups, also after a pull to refresh, which
        // stays busy until the cards are refilled; a child in one group shows no second group row.
        [Fact]
        public void ChildsTwoGroupsMergeIntoOneCard()
        {
            using var host = new AppHost();
            var first = Home(host);
            var vm = (ShoppingCarts.ViewModels.HomePageViewModel)MainThread.Run(TopPage).BindingContext;
            var events = new System.Collections.Generic.List<string>();
            vm.StudentItems.CollectionChanged += (s, e) => events.Add(e.Action.ToString());
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == "IsBusy" && !vm.IsBusy) events.Add("idle"); };
            var again = Finger.Refresh();

            Assert.Equal(new[] { "Reset", "Add", "Add", "idle" }, events);
            Assert.True(vm.IsvisibleGroub2);
            foreach (var screen in new[] { first, again })
            {
                Assert.Equal(2, screen.Tappables.Count(t => t.Text.Contains("الطالب / ")));
                Assert.Contains("مجموعة / مجموعة السبت 4 م مجموعة / مجموعة الاثنين 6 م", Card(screen, "أحمد محمد أحمد"));
                Assert.Single(Card(screen, "مريم محمد أحمد").Split("مجموعة /").Skip(1));
            }
        }
    }
}
