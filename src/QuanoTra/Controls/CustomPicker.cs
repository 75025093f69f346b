/*
 * Extends the Xamarin.Forms picker with a bindable string Image property that defaults to an empty
 * string and is stored through ImageProperty.
 */
using System;
using Xamarin.Forms;
namespace QuanoTra.Controls
{
    public class CustomPicker : Picker
    {
        
        public string Image
        {
            get => (string)GetValue(ImageProperty);
            set
            {
                // Ordinal comparison means text differing only in case still counts as a change
                // and is written.
                if (!string.Equals(Image, value, StringComparison.Ordinal))
                {
                    SetValue(ImageProperty, value);
                    OnPropertyChanged(nameof(Image));
                }
            }
        }

        public static readonly BindableProperty ImageProperty =
           BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker), string.Empty);
    }
}
