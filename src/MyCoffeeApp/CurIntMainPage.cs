using Xamarin.Forms;

namespace MyCoffeeApp
{
    /// <summary>
    /// Internal by default; base Page has no Content property, so this page shows nothing.
    /// </summary>
    class curintmainpage : Page
    {
        public curintmainpage()
        {
        }
    }
}
