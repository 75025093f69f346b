/*
 * Runs the login view model's validation on the UI thread with an empty phone and a short
 * password, then checks each field's errors.
 */
using MyCoffeeApp.ViewModel;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class ValidationTests
    {
        [Fact]
        public void LoginWithEmptyPhoneAndShortPasswordShowsTheRulesMessages()
        {
            using var host = new AppHost();
            var vm = host.Ui(() => new LoginViewModel());
            host.Ui(() =>
            {
                vm.UserName.Value = "";
                // Three characters is below the six-character minimum, which gives exactly one
                // password error.
                vm.Password.Item1.Value = "abc";
                vm.LoginCommand.Execute(null);
            });
            Assert.Contains("تأكد من تسجيل رقم الهاتف", vm.UserName.Errors);
            Assert.Equal(new[] { "كلمة المرور لا تقل عن 6 احرف" }, vm.Password.Item1.Errors);
        }
    }
}
