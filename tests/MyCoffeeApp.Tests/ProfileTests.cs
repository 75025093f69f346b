/*
 * Exercises the profile screens against the in-process server state: a picture upload through a
 * stubbed file picker, a phone edit, a password change, the form's validation rules, and the
 * teacher page's links. Each test opens home for account u1001 and keeps that account's record, so
 * it can check the server-side phone, password and image after the UI steps. Success and error
 * popups are closed by tapping "outside" before the next form is filled.
 */
using System.IO;
using System.Linq;
using Phone;
using Xamarin.Essentials;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class ProfileTests
    {
        // J8: a picture uploaded, the phone edited, then logged in with the new phone; log out ends on login.
        [Fact]
        public void ParentUploadsAPictureEditsThePhoneAndLogsInWithIt()
        {
            using var host = new AppHost();
            var account = host.State.Data.Accounts.First(a => a.Id == "u1001");
            var picture = Path.Combine(Path.GetTempPath(), "profile-test.png");
            // The picture is a temp file of four bytes that is later compared byte for byte with
            // what the server stored.
            File.WriteAllBytes(picture, new byte[] { 137, 80, 78, 71 });
            host.Home("u1001");
            Finger.Tap("بياناتى");
            // NextFile is set before the upload tap so the picker returns this temp file.
            FilePicker.NextFile = picture;
            var uploaded = Finger.Tap("Logo.png").Text;
            Finger.Tap("outside");
            AppHost.Fill("01055555555");
            var saved = Finger.Tap("حفظ التعديل").Text;
            Finger.Tap("outside");
            // Logging in with the edited phone and the unchanged password shows the phone change
            // reached the server.
            AppHost.Fill("01055555555", "123456");
            var home = Finger.Tap("تسجيل دخول").Text;
            Finger.Tap("بياناتى");
            Finger.Tap("Exit.png");
            var login = Finger.Tap("نعم").Text;

            Assert.Contains("تمت العملية بنجاح", uploaded);
            // The stored file is keyed by the last path segment of ImageUrl; ".../files/abc.png"
            // gives the key "abc.png".
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, host.State.Files[account.ImageUrl.Split('/').Last()].Data);
            Assert.Contains("تم الحفظ بنجاح", saved);
            Assert.Equal("01055555555", account.Phone);
            Assert.Contains("══ HomePage ══", home);
            Assert.Contains("══ LoginPage ══", login);
            // The default "x" separates a missing key from a stored empty one, so logging out must
            // leave userId set to an empty string.
            Assert.Equal("", Preferences.Get("userId", "x"));
            Assert.Empty(MainThread.Errors);
        }

        // The password form: a wrong old password is refused with the server's message, the right one changes it.
        [Fact]
        public void WrongOldPasswordIsRefusedThenTheRightOneChangesIt()
        {
            using var host = new AppHost();
            var account = host.State.Data.Accounts.First(a => a.Id == "u1001");
            host.Home("u1001");
            Finger.Tap("بياناتى");
            Finger.Tap("كلمة المرور");
            AppHost.Fill("999999", "111111", "111111");
            var refused = Finger.Tap("حفظ التعديل").Text;
            // The password is read right after the refusal, because the second save below changes
            // it.
            var passwordAfterRefusal = account.Password;
            Finger.Tap("outside");
            // Only one entry is refilled, yet the password later becomes 111111, so the new and
            // confirmation values from the first attempt must stay in the form.
            AppHost.Fill("123456");
            var saved = Finger.Tap("حفظ التعديل").Text;
            Finger.Tap("outside");

            Assert.Contains("كلمة المرور القديمة غير صحيحة", refused);
            Assert.Equal("123456", passwordAfterRefusal);
            Assert.Contains("تم الحفظ بنجاح", saved);
            Assert.Equal("111111", account.Password);
            // After a successful password change the app ends on the login page.
            Assert.Contains("══ LoginPage ══", Screen.Render().Text);
        }

        // The profile's validation rules: each failing form shows its message and posts nothing.
        [Theory]
        [InlineData(false, new[] { "" }, "تأكد من تسجيل رقم الهاتف")]
        [InlineData(false, new[] { "0101234" }, "يجب أن يتكون رقم الهاتف من 10 أرقام كحد أقصى و 8 أرقام كحد أدنى")]
        [InlineData(true, new[] { "", "111111", "111111" }, "تأكد من تسجيل كلمة المرور (لا تقل عن اربعة ارقام او حروف(")]
        [InlineData(true, new[] { "123456", "111111", "" }, "تأكد من تسجيل تأكيد كلمة المرور")]
        [InlineData(true, new[] { "123456", "111111", "111112" }, "كلمة المرور وتأكيد كلمة المرور غير متطابقين")]
        public void InvalidProfileFormsShowTheRuleAndPostNothing(bool passwordTab, string[] values, string message)
        {
            using var host = new AppHost();
            var account = host.State.Data.Accounts.First(a => a.Id == "u1001");
            host.Home("u1001");
            Finger.Tap("بياناتى");
            if (passwordTab) Finger.Tap("كلمة المرور");
            AppHost.Fill(values);
            var screen = Finger.Tap("حفظ التعديل").Text;

            Assert.Contains(message, screen);
            // No popup, together with the seeded phone and password left unchanged below, shows
            // the failing form sent nothing.
            Assert.DoesNotContain("popup", screen);
            Assert.Equal(("01012345678", "123456"), (account.Phone, account.Password));
        }

        // J7: the teacher page's three links open through the launcher.
        [Fact]
        public void TeacherLinksOpenThroughTheLauncher()
        {
            using var host = new AppHost();
            host.Home("u1001");
            Finger.Tap("عن المدرس");
            // Buttons are tapped in order and LastOpened is read after each tap, so the list holds
            // one link per button in that order.
            var opened = new[] { "صفحة الفيسبوك", "جروب الفيسبوك", "واتساب" }.Select(b => { Finger.Tap(b); return Launcher.LastOpened; }).ToList();

            Assert.Equal(new[]
            {
                "https://m.facebook.com/SampleTeacherPage/", "https://www.facebook.com/groups/sampleteachergroup", "https://wa.me/201000000000?text="
            }, opened);
        }
    }
}
