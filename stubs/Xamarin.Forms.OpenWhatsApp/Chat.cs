// Stand-in for the Xamarin.Forms.OpenWhatsApp library: Chat.Open opens a WhatsApp chat with a
// phone number and a ready message, as the click-to-chat link, through the Essentials launcher.
using System;
using System.Linq;
using Xamarin.Essentials;

namespace Xamarin.Forms.OpenWhatsApp
{
    public static class Chat
    {
        public static void Open(string number, string message)
        {
            var digits = new string(number.Where(char.IsDigit).ToArray());
            Launcher.OpenAsync($"https://wa.me/{digits}?text={Uri.EscapeDataString(message)}");
        }
    }
}
