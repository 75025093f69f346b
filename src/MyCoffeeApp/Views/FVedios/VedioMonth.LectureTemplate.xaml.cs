/*
 * Builds, in code, the data template for one lecture item on this page: a rounded, red-bordered
 * card showing the item's name, center, free marker and video count, each bound to a property of
 * the item. Colours and the font are looked up through FindResource, first on the page and then on
 * the application. A single tap anywhere inside the card's content passes the item itself to the
 * ItemTapped command of the nearest ancestor binding context of type AllVediosViewModel.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

using QuanoTra.ViewModel;

namespace MyCoffeeApp.Views.FVedios
{
    public partial class VedioMonth : ContentPage
    {
        /// <summary>
        /// Checks the page's own dictionary first, so a page resource overrides an application one
        /// with the same key; if the key is not found there, it reads the application dictionary
        /// directly with no further check.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateLectureTemplate()
        {
            // The factory runs for each realized item, so every card, label and binding is built
            // fresh per item, and resource values are read at that moment rather than tracked
            // afterwards.
            return new DataTemplate(() =>
            {
                // The cast assumes the resource holds a string; the Color casts below likewise
                // require Color values, or creation of the item throws.
                var fontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");

                var card = new PancakeView
                {
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)FindResource("BottonColor"),
                    HorizontalOptions = LayoutOptions.Fill,
                    Border = new Border
                    {
                        Color = (Color)FindResource("SystemRedDark"),
                        Thickness = 2
                    },
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = new CornerRadius(8)
                };

                var grid = new Grid();

                var tapArea = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The item's own binding context is the lecture object, so the command is taken
                // from the first ancestor whose binding context is an AllVediosViewModel.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("ItemTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AllVediosViewModel))));
                // "." binds the whole item, so the command receives the tapped lecture object
                // rather than one of its properties.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapArea.GestureRecognizers.Add(tap);

                var content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("TextColorDark"),
                    FontFamily = fontFamily,
                    FontSize = 18
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("LectureName"));
                content.Children.Add(nameLabel);

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var centerLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = (Color)FindResource("SystemGreenDark"),
                    FontFamily = fontFamily,
                    FontSize = 14
                };
                centerLabel.SetBinding(Label.TextProperty, new Binding("LectureCenter"));
                details.Children.Add(centerLabel);

                var freeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("TextColorDark"),
                    FontFamily = fontFamily,
                    FontSize = 18,
                    BackgroundColor = Color.Red
                };
                freeLabel.SetBinding(Label.TextProperty, new Binding("LectureFree"));
                details.Children.Add(freeLabel);

                var titleSpan = new Span
                {
                    FontFamily = fontFamily,
                    FontSize = 13,
                    Text = "الفديوهات : "
                };
                // Set as a dynamic resource, so this span's colour follows later changes to
                // TextColorDark, unlike the colours read once through FindResource.
                titleSpan.SetDynamicResource(Span.TextColorProperty, "TextColorDark");

                var countSpan = new Span
                {
                    FontFamily = fontFamily,
                    FontSize = 14,
                    TextColor = (Color)FindResource("SystemRedDark")
                };
                countSpan.SetBinding(Span.TextProperty, new Binding("VideoCount"));

                var unitSpan = new Span
                {
                    FontFamily = fontFamily,
                    FontSize = 13,
                    Text = " فيديو ",
                    TextColor = (Color)FindResource("SystemRedDark")
                };

                // Span order sets the reading order: fixed title, bound count, fixed unit; with
                // VideoCount 12 the label shows the title text, then 12, then the unit text.
                var formatted = new FormattedString();
                formatted.Spans.Add(titleSpan);
                formatted.Spans.Add(countSpan);
                formatted.Spans.Add(unitSpan);

                var countLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FormattedText = formatted
                };
                details.Children.Add(countLabel);

                content.Children.Add(details);
                // Final nesting is card, grid, tap area, content stack, holding the name label
                // above the horizontal details row.
                tapArea.Children.Add(content);
                grid.Children.Add(tapArea);
                card.Content = grid;

                return card;
            });
        }
    }
}
