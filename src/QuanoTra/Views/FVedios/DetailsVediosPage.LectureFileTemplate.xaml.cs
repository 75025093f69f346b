/*
 * Builds in code the item template for a list of lecture files. Each item is a horizontal row with
 * a logo image and a label bound to the file name. Tapping the row runs the view model's
 * LectureFileTapped command with the item as its argument. Colours and fonts come from the page's
 * resources, or else from the application's.
 */
using QuanoTra.Models;
using QuanoTra.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FVedios
{
    public partial class DetailsVediosPage : ContentPage
    {
        private DataTemplate CreateLectureFileTemplate()
        {
            // The factory runs once for each item, so every row gets its own gesture recognizer
            // and views.
            return new DataTemplate(() =>
            {
                var fileTapped = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command lives on the view model, not on the item, so the relative source
                // walks up to the ancestor whose binding context is a DetailVediosViewModel.
                fileTapped.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("LectureFileTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DetailVediosViewModel))));
                // "." passes the row's own binding context, the file item, as the command
                // parameter.
                fileTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var logoLayout = new StackLayout();
                logoLayout.Children.Add(new Image
                {
                    Source = "Logo.png",
                    HeightRequest = 40,
                    WidthRequest = 40
                });

                var fileNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindStaticResource("BottonColor"),
                    FontFamily = (string)FindStaticResource("MaterialFontFamilyRobotoRegular"),
                    FontSize = 15
                };
                fileNameLabel.SetBinding(Label.TextProperty, "LectureFileName");

                var fileNameLayout = new StackLayout();
                fileNameLayout.Children.Add(fileNameLabel);

                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(5),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                itemLayout.GestureRecognizers.Add(fileTapped);
                itemLayout.Children.Add(logoLayout);
                itemLayout.Children.Add(fileNameLayout);
                return itemLayout;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Page resources take precedence. A key missing from both dictionaries makes the
            // application indexer throw.
            return Application.Current.Resources[key];
        }
    }
}
