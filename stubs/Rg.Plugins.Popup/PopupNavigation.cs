// Stand-in for the Rg.Plugins.Popup library: the popup stack (top = last) that the app pushes
// to and pops from. Popping with no popup open does nothing.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (stack)
                stack.Add(page);
            // Shown in the app's window, so the app's resources reach it.
            if (page.Parent == null)
                page.Parent = Application.Current;
            await page.AppearAsync(animate);
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (stack)
                top = stack.LastOrDefault();
            return top == null ? Task.CompletedTask : RemovePageAsync(top, animate);
        }

        public Task PopAllAsync(bool animate = true)
        {
            return Task.WhenAll(PopupStack.Reverse().Select(page => RemovePageAsync(page, animate)));
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            // Taken off at once, so a second pop during the closing animation closes the next one.
            lock (stack)
                if (!stack.Remove(page))
                    return;
            await page.DisappearAsync(animate);
            if (page.Parent == Application.Current)
                page.Parent = null;
        }
    }
}
