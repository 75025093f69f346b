using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Phone;
using TutorPortal;
using Xamarin.Essentials;
using Xamarin.Forms;
using xamarinchatsr.Converters;
using xamarinchatsr.ViewModel;
using Xunit;

namespace MyCoffeeApp.Tests
{
    public class ChatTests
    {
        const string Send = "\uf1d8", Attach = "\uf0c6", Image = "\uf03e";

        // A signed-in student starting the app, with the names login stores for the chats.
        static Screen Home(AppHost host)
        {
            Preferences.Set("userName", "01012345678");
            Preferences.Set("FullNam", "محمد أحمد علي");
            return host.Home("u1001");
        }

        static T Top<T>() => (T)MainThread.Run(() => DevicePlatform.VisiblePages().Last().BindingContext);

        // Types and sends a message, then waits for the hub's echo to reach the screen.
        static Screen Say(string text)
        {
            Finger.Type("رسالة", text);
            Finger.Tap(Send);
            return Until(() => Screen.Render().Text.Contains(text));
        }

        static Screen Until(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++) MainThread.Wait(0.1);
            return Screen.Render();
        }

        // Whether every change of the messages list happened on the main thread.
        static List<bool> Watch<T>(IEnumerable<T> messages)
        {
            var threads = new List<bool>();
            ((System.Collections.Specialized.INotifyCollectionChanged)messages).CollectionChanged += (s, e) => threads.Add(MainThread.IsMainThread);
            return threads;
        }

        // Taps the delete target of an own message, confirms, and returns what the target showed.
        static string Delete(string text)
        {
            var own = Screen.Render().Tappables.SkipWhile(t => !t.Text.Contains(text)).Skip(1).First();
            Finger.Tap(own.Number);
            Finger.Tap("نعم");
            return own.Text;
        }

        // J24: home chat icon → history, two messages sent and shown when the hub echoes them, one deleted.
        [Fact]
        public void StudentSendsTwoMessagesToTheTeacherAndDeletesOne()
        {
            using var host = new AppHost();
            Home(host);
            var history = Finger.Tap("Chat.png").Text;
            var threads = Watch(Top<ChatViewModel>().Messages);
            Say("السلام عليكم يا أستاذ");
            Say("عندى سؤال فى قانون أوم");
            var target = Delete("السلام عليكم يا أستاذ");
            var chat = Screen.Render().Text;

            Assert.Contains("لا تنس حل واجب قانون أوم", history);
            Assert.Equal("حذف", target);
            Assert.DoesNotContain("السلام عليكم يا أستاذ", chat);
            Assert.Contains("عندى سؤال فى قانون أوم", chat);
            Assert.Equal(new[] { "شكرا يا أستاذ", "عندى سؤال فى قانون أوم" },
                host.State.Data.PrivateChat.Where(m => m.AccountId == "u1001" && !m.Teacher).Select(m => m.Message));
            Assert.All(threads, Assert.True);
            Assert.Empty(MainThread.Errors);
        }

        // J25: home group-chat icon → history, two texts and an image sent and shown, one text deleted;
        // opened again, the history keeps each message's type.
        [Fact]
        public void StudentSendsTextsAndAnImageInTheGroupChatAndDeletesOne()
        {
            using var host = new AppHost();
            Home(host);
            var history = Finger.Tap("ChatGroup.png").Text;
            var threads = Watch(Top<ChatGroubViewModel>().Messages);
            Say("هل يوجد حصة مراجعة؟");
            Say("شكرا يا أستاذ");
            Finger.Tap(Attach);
            FilePicker.NextFile = System.IO.Path.Combine(AppContext.BaseDirectory, "files", "lecture.png");
            Finger.Tap(Image);
            Until(() => Screen.Render().Text.Contains("lecture.png>"));
            Assert.Equal("<image close.png>", Delete("هل يوجد حصة مراجعة؟"));
            var chat = Screen.Render().Text;
            Finger.Back();
            Finger.Tap("ChatGroup.png");
            var types = Top<ChatGroubViewModel>().Messages.Select(m => m.MessageType);

            Assert.Contains("يوم السبت القادم إن شاء الله", history);
            Assert.DoesNotContain("هل يوجد حصة مراجعة؟", chat);
            Assert.Contains("محمد أحمد علي", chat);
            Assert.Equal(new[] { ("شكرا يا أستاذ", "text"), ("", "image") },
                host.State.Data.StageChat.Where(m => m.FromID == "u1001").Select(m => (m.Message, m.Type)));
            Assert.Contains(host.State.Data.StageChat.Last().Url.Split('/').Last() + ">", chat);
            Assert.Equal(new[] { "text", "text", "text", "text", "image" }, types);
            Assert.All(threads, Assert.True);
            Assert.Empty(MainThread.Errors);
        }

        // J24/J25 with the hub stopped: leaving a chat whose hub never started or has stopped ends
        // quietly; a message sent then is saved, its failed sending is shown and the chat reconnects.
        [Fact]
        public void AStoppedHubIsLeftQuietlyAndReconnectedAfterAFailedSend()
        {
            using var host = new AppHost();
            Home(host);
            host.Ui(() => new ChatViewModel().DisconnectCommand.Execute(null));
            Finger.Tap("ChatGroup.png");
            var vm = Top<ChatGroubViewModel>();
            host.Ui(() => vm.DisconnectCommand.Execute(null));
            host.Ui(() => vm.DisconnectCommand.Execute(null));
            Finger.Type("رسالة", "رسالة لم تصل");
            var failed = Finger.Tap(Send).Text;
            Finger.Tap("░ outside");
            var chat = Say("رسالة بعد إعادة الاتصال").Text;

            Assert.Contains("══ popup ErrorMessagePage ══", failed);
            Assert.Contains(host.State.Data.StageChat, m => m.Message == "رسالة لم تصل");
            Assert.Contains("رسالة بعد إعادة الاتصال", chat);
            Assert.Empty(MainThread.Errors);
        }

        // The badges count the unread messages: the teacher's in the private chat, others' in the
        // stage's group chat (one more of each here); opening a chat reads its messages.
        [Fact]
        public void BadgesCountUnreadMessagesUntilTheChatIsOpened()
        {
            using var host = new AppHost();
            host.State.Data.PrivateChat.Add(new PrivateMessage { ChatStudentID = 50, AccountId = "u1001", Message = "راجع الباب الثانى", Teacher = true, Date = DateTime.Now });
            host.State.Data.StageChat.Add(new StageMessage { ChatStageID = 51, StageID = 1, FromID = "u1002", Message = "من فاتته الحصة؟", Date = DateTime.Now });
            var home = Home(host);
            string Badges(Screen s) => s.Find("Chat.png").Text.Split(' ').Last() + "/" + s.Find("ChatGroup.png").Text.Split(' ').Last();
            var before = Badges(home);
            Finger.Tap("ChatGroup.png");
            var groupRead = Badges(Finger.Back());
            Finger.Tap("Chat.png");
            var bothRead = Badges(Finger.Back());

            Assert.Equal(new[] { "2/4", "2/0", "0/0" }, new[] { before, groupRead, bothRead });
            Assert.Empty(MainThread.Errors);
        }

        // A message's author sets its side, bubble and text colours (App's resources) and whether it can be deleted.
        [Theory]
        [InlineData(true, 50, "ReceiverTextColor", false)]
        [InlineData(false, 10, "SenderTextColor", true)]
        public void AMessagesLookFollowsItsAuthor(bool teacher, double left, string textColor, bool deletable)
        {
            using var host = new AppHost();
            host.Launch();
            object Convert(string key) => MainThread.Run(() => ((IValueConverter)Application.Current.Resources[key]).Convert(teacher, typeof(object), null, CultureInfo.InvariantCulture));
            var bubble = teacher ? Color.White : MainThread.Run(() => Application.Current.Resources["SenderColor"]);

            Assert.Equal(left, ((Thickness)Convert("BoolToPositionMessage")).Left);
            Assert.Equal(bubble, Convert("BoolToColorMessage"));
            Assert.Equal(MainThread.Run(() => Application.Current.Resources[textColor]), Convert("BoolToColorMessageText"));
            Assert.Equal(deletable, Convert("InverseBoolConverter"));
        }

        // A message shows its text, link or audio part only when it has one.
        [Theory]
        [InlineData(null, false)]
        [InlineData("", false)]
        [InlineData("http://127.0.0.1/files/lecture.png", true)]
        public void AMessagePartShowsOnlyWhenPresent(string value, bool shown) =>
            Assert.Equal(shown, new NullToBoolConverter().Convert(value, typeof(bool), null, CultureInfo.InvariantCulture));
    }
}
