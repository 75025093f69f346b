using Xamarin.Forms;

namespace MyCoffeeApp
{
    public partial class App
    {
        /// <summary>
        /// The page that Startpage shows as the root of the app's NavigationPage.
        /// </summary>
        public static Page curintmainpage { get; set; }
    }
}
