/*
 * Builds, in code, a card-shaped view for one exam result: a framed horizontal row holding a logo
 * and a column of labels whose text comes from bindings to exam properties. Caption spans carry
 * fixed text in a dark text color, while value spans either bind to a property or carry literal
 * text and take their color as a dynamic resource. Fonts and most colors are looked up through a
 * helper that checks the page's resources before the application's and throws when neither holds
 * the key.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace QuanoTra.Views.FMain
{
    public partial class ReportPage : ContentPage
    {
        /// <summary>
        /// The returned StackLayout sets no binding context of its own, so its bindings resolve
        /// against the context it inherits from wherever it is placed.
        /// </summary>
        private object LoadExamResultTemplate()
        {
            var root = new StackLayout
            {
                Padding = new Thickness(2)
            };

            var frame = new Frame
            {
                CornerRadius = 8,
                BorderColor = (Color)FindStaticResource("BottonColor")
            };

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var logoHolder = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = (Color)FindStaticResource("BottonColor")
            };
            logoHolder.Children.Add(new Image
            {
                Source = ImageSource.FromFile("Logo.png"),
                HeightRequest = 70,
                WidthRequest = 70
            });
            row.Children.Add(logoHolder);

            var detailsOuter = new StackLayout();
            var details = new StackLayout();

            var examName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("BottonColor"),
                FontFamily = (string)FindStaticResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 18
            };
            examName.SetBinding(Label.TextProperty, "FatherStudentStageExamName");
            details.Children.Add(examName);

            var dateText = new FormattedString();
            dateText.Spans.Add(CreateCaptionSpan("تاريخ الامتحان : ", 16));
            dateText.Spans.Add(CreateValueSpan("FatherStudentStageExamStudentDate", null, 15, "BottonColor"));
            details.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = dateText
            });

            var markText = new FormattedString();
            markText.Spans.Add(CreateCaptionSpan("درجة الامتحان : ", 18));
            markText.Spans.Add(CreateValueSpan("FatherStudentStageExamStudentMark", null, 18, "SystemGreen"));
            // A null path makes this span show the literal separator, so the line reads: the
            // student's mark, the separator, then the exam's full mark, each in its own color
            // resource.
            markText.Spans.Add(CreateValueSpan(null, "   /   ", 18, "BottonColor"));
            markText.Spans.Add(CreateValueSpan("FatherStudentStageExamMark", null, 18, "SystemRedDark"));
            details.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = markText
            });

            var noteText = new FormattedString();
            noteText.Spans.Add(CreateCaptionSpan("ملاحظات : ", 18));
            noteText.Spans.Add(CreateValueSpan("FatherStudentStageExamStudentNote", null, 18, "BottonColor"));
            details.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = noteText
            });

            detailsOuter.Children.Add(details);
            row.Children.Add(detailsOuter);
            frame.Content = row;
            root.Children.Add(frame);
            return root;
        }

        private Span CreateCaptionSpan(string text, double fontSize)
        {
            return new Span
            {
                FontFamily = (string)FindStaticResource("MaterialFontFamilyRobotoRegular"),
                FontSize = fontSize,
                TextColor = (Color)FindStaticResource("TextColorDark"),
                Text = text
            };
        }

        /// <summary>
        /// Builds the value part of a caption-and-value line; callers pass either a binding path or
        /// literal text, never both.
        /// </summary>
        private Span CreateValueSpan(string bindingPath, string text, double fontSize, string colorKey)
        {
            var span = new Span
            {
                FontFamily = (string)FindStaticResource("MaterialFontFamilyRobotoRegular"),
                FontSize = fontSize
            };
            // When a path is given, the text argument is ignored; a null path with null text
            // leaves the span empty.
            if (bindingPath != null)
                span.SetBinding(Span.TextProperty, bindingPath);
            else
                span.Text = text;
            // Captions copy their color once through FindStaticResource, but this call tracks the
            // key, so later changes to that resource recolor the span; it does not go through
            // FindStaticResource, so a missing key is not reported here.
            span.SetDynamicResource(Span.TextColorProperty, colorKey);
            return span;
        }

        private object FindStaticResource(string key)
        {
            // Page resources take priority over application resources: if both define BottonColor,
            // the page's value is returned.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Callers cast the result directly, so a key that exists but holds a value of another
            // type fails at the cast rather than here.
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
