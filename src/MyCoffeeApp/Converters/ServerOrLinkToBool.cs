using System;
using System.Globalization;
using Xamarin.Forms;

namespace MyCoffeeApp.Converters
{
    /// <summary>
    /// A lecture video's server flag: the text "true" (a video on the server) becomes true,
    /// anything else (a link) false.
    /// </summary>
    public class ServerOrLinkToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == "true";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
