using System.Linq;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class StartTests
    {
        // A new device: the three onboarding slides, then the login page.
        static Screen ToLogin(AppHost host)
        {
            host.Launch();
            Finger.Tap("التالى");
            Finger.Tap("التالى");
            return Finger.Tap("تصفح");
        }

        // J1, no saved user: onboarding, "تصفح" on the last slide opens login.
        [Fact]
        public void NewDeviceShowsOnboardingThenLogin()
        {
            using var host = new AppHost();
            var first = host.Launch().Text;
            var login = ToLogin(host).Text;

            Assert.Contains("══ OnboardingPage ══", first);
            Assert.Contains("‹ 1/3 ›", first);
            Assert.Contains("══ LoginPage ══", login);
        }

        // J1, saved user: the flyout main page with home as its detail.
        [Fact]
        public void SavedUserStartsOnTheMainPage()
        {
            using var host = new AppHost();
            Preferences.Set("userId", "u1001");
            Preferences.Set("FatherFhone", "01012345678");
            var screen = host.Launch().Text;

            Assert.Contains("☰ menu", screen);
            Assert.Contains("══ HomePage ══", screen);
            Assert.Contains("الطالب / مريم محمد أحمد", screen);
        }

        // J3: log in saves the user and the names the chat reads, then opens home.
        [Fact]
        public void LogInSavesTheUserAndOpensHome()
        {
            using var host = new AppHost();
            ToLogin(host);
            AppHost.Fill("01012345678", "123456");
            var home = Finger.Tap("تسجيل دخول").Text;

            Assert.Contains("══ HomePage ══", home);
            Assert.Equal("u1001", Preferences.Get("userId", ""));
            Assert.Equal("01012345678", Preferences.Get("FatherFhone", ""));
            Assert.Equal("محمد أحمد علي", Preferences.Get("FullNam", ""));
            Assert.Equal("teacher-1", Preferences.Get("TeacherID", ""));
            Assert.Empty(MainThread.Errors);
        }

        // J3 failure path: the server's message in a popup, nobody saved, still on login.
        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            using var host = new AppHost();
            ToLogin(host);
            AppHost.Fill("01012345678", "999999");
            var popup = Finger.Tap("تسجيل دخول").Text;
            MainThread.Wait(4.5);

            Assert.Contains("══ popup ErrorMessagePage ══", popup);
            Assert.Contains("كلمة المرور غير صحيحة", popup);
            Assert.Equal("", Preferences.Get("userId", ""));
            Assert.Contains("══ LoginPage ══", Screen.Render().Text);
        }

        // J2: a new phone registers, logs in and reaches home; a registered phone gets the server's message.
        [Fact]
        public void RegisterLogsInAndARegisteredPhoneIsRefused()
        {
            using var host = new AppHost();
            ToLogin(host);
            Finger.Tap("تسجيل اشتراك");
            AppHost.Fill("01012345678", "123456", "123456");
            var refused = Finger.Tap("تسجيل الاشتراك").Text;
            MainThread.Wait(4.5);
            AppHost.Fill("01055555555");
            var success = Finger.Tap("تسجيل الاشتراك").Text;
            MainThread.Wait(4.5);

            Assert.Contains("هذا الرقم مسجل من قبل", refused);
            Assert.Contains("══ popup SuccesPage ══", success);
            Assert.Contains("══ HomePage ══", Screen.Render().Text);
            var account = host.State.Data.Accounts.Single(a => a.Phone == "01055555555");
            Assert.Equal(account.Id, Preferences.Get("userId", ""));
        }

        // J26: the network goes off on login; the banner shows there and on the register page opened
        // after, and log in and register stop at the offline popup.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OfflineShowsTheBannerAndThePopup(bool register)
        {
            using var host = new AppHost();
            ToLogin(host);
            var banner = Commands.Execute("net off");
            if (register) banner = Finger.Tap("تسجيل اشتراك").Text;
            AppHost.Fill(new[] { "01077777777", "123456", "123456" }.Take(register ? 3 : 2).ToArray());
            var popup = Finger.Tap(register ? "تسجيل الاشتراك" : "تسجيل دخول").Text;

            Assert.Contains("<AnimationView noconnection.json>", banner);
            Assert.Contains("تعذر الاتصال بالانترنت", popup);
            Assert.Contains("══ popup ErrorMessagePage ══", popup);
            Assert.DoesNotContain(host.State.Data.Accounts, a => a.Phone == "01077777777");
            Assert.Equal("", Preferences.Get("userId", ""));
        }

        // J2/J3 with the server unreachable: log in and register show the failure in a popup.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnUnreachableServerIsShownInAPopup(bool register)
        {
            using var host = new AppHost();
            ToLogin(host);
            if (register) Finger.Tap("تسجيل اشتراك");
            AppDetail.ApiUrl = "http://127.0.0.1:1/api";
            AppHost.Fill(new[] { "01077777777", "123456", "123456" }.Take(register ? 3 : 2).ToArray());
            var popup = Finger.Tap(register ? "تسجيل الاشتراك" : "تسجيل دخول").Text;

            Assert.Contains("══ popup ErrorMessagePage ══", popup);
            Assert.Equal("", Preferences.Get("userId", ""));
            Assert.Empty(MainThread.Errors);
        }

        // The register form's rules: phone 8-11 and not empty, password at least 6, a confirmation that matches.
        [Theory]
        [InlineData("1234567", "123456", "123456", "تأكد من تسجيل 11 رقم", null, null)]
        [InlineData("123456789012", "123456", "123456", "تأكد من تسجيل 11 رقم", null, null)]
        [InlineData("", "", "", "تأكد من تسجيل رقم الهاتف", "تأكد من تسجيل كلمة المرور", "تأكد من تسجيل تأكيد كلمة المرور")]
        [InlineData("12345678", "12345", "12345", null, "كلمة المرور لا تقل عن 6 احرف", null)]
        [InlineData("01012345678", "123456", "654321", null, null, "كلمتان المرور غير متطابقتين")]
        public void RegisterRulesGiveTheirMessages(string phone, string password, string confirm, string phoneError, string passwordError, string confirmError)
        {
            using var host = new AppHost();
            var vm = host.Ui(() => new RegisterPageViewModel());
            host.Ui(() =>
            {
                vm.PhoneNumber.Value = phone;
                vm.Password.Item1.Value = password;
                vm.Password.Item2.Value = confirm;
                vm.SignUpCommand.Execute(null);
            });

            Assert.Equal(phoneError, vm.PhoneNumber.Errors.FirstOrDefault());
            Assert.Equal(passwordError, vm.Password.Item1.Errors.FirstOrDefault());
            Assert.Equal(confirmError, vm.Password.Item2.Errors.FirstOrDefault());
            Assert.Equal(2, host.State.Data.Accounts.Count);
        }
    }
}
