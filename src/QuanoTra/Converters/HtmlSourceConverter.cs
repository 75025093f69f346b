/*
 * Wraps a bound value's text in markup that links default.css and returns it as a web view source.
 * A null value yields a source with no Html set, and converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace QuanoTra.Converters
{
    public class HtmlSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var html = new HtmlWebViewSource();

            if (value != null)
            {
                // ToString is used, so any object type is accepted and embedded as is, without
                // escaping.
                html.Html = "<Html.row><link rel=\"stylesheet\" href=\"default.css\">" + value.ToString() + "</Html.row>";
            }

            return html;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
