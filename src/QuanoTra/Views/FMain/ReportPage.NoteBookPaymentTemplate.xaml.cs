/*
 * Builds, in code, the view tree for one notebook payment entry: a logo strip beside a column of
 * labels inside a rounded frame. Each label pairs a fixed caption span with spans bound to
 * property paths, so the text comes from whatever binding context the tree is given. Colours and
 * fonts are looked up by key in the application resources through GetResource, which returns the
 * type's default when no application exists, the key is missing or the value has another type.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    public partial class ReportPage : ContentPage
    {
        private sealed partial class NoteBookPaymentTemplate
        {
            /// <summary>
            /// Every call creates new, unshared controls, so the result can be used once per item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var logo = new Image
                {
                    Source = "Logo.png",
                    HeightRequest = 80,
                    WidthRequest = 80,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var logoLayout = new StackLayout
                {
                    BackgroundColor = GetResource<Color>("BottonColor"),
                    VerticalOptions = LayoutOptions.Fill
                };
                logoLayout.Children.Add(logo);

                var detailsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // The value spans carry no binding context of their own, so they resolve against
                // the context inherited from the tree this method returns.
                detailsLayout.Children.Add(CreateLabel(
                    CreateCaptionSpan("مذكرة / "),
                    CreateValueSpan("FatherStudentStageNoteBookName", 18, "BottonColor")));
                // The price and the PaymentNotebook value sit in one label, one after the other
                // with no separator; the second is drawn smaller and in the red resource colour.
                detailsLayout.Children.Add(CreateLabel(
                    CreateCaptionSpan("القيمة / "),
                    CreateValueSpan("FatherStudentStageNoteBookPrice", 18, "BottonColor"),
                    CreateValueSpan("PaymentNotebook", 14, "SystemRedDark")));
                detailsLayout.Children.Add(CreateLabel(
                    CreateCaptionSpan("ملاحظات / "),
                    CreateValueSpan("FatherStudentPaymentNoteBookNote", 18, "BottonColor")));
                detailsLayout.Children.Add(CreateLabel(
                    CreateCaptionSpan("تاريخ الدفع / "),
                    CreateValueSpan("FatherStudentPaymentNoteBookDateuser", 15, "BottonColor")));

                var rowLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                rowLayout.Children.Add(logoLayout);
                rowLayout.Children.Add(detailsLayout);

                var frame = new Frame
                {
                    CornerRadius = 10,
                    BorderColor = GetResource<Color>("BottonColor"),
                    Margin = new Thickness(10, 0, 10, 0),
                    Content = rowLayout
                };

                var root = new StackLayout
                {
                    Padding = new Thickness(5)
                };
                root.Children.Add(frame);
                return root;
            }

            /// <summary>
            /// Spans are added in argument order, so the caption passed first is shown first.
            /// </summary>
            private static Label CreateLabel(params Span[] spans)
            {
                var formattedText = new FormattedString();
                foreach (var span in spans)
                    formattedText.Spans.Add(span);

                return new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = formattedText
                };
            }

            private static Span CreateCaptionSpan(string text)
            {
                var span = new Span
                {
                    FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                    FontSize = 18,
                    Text = text
                };
                // The colour is read once here and given for both light and dark themes, so this
                // span keeps that value even if the resource changes later.
                var textColor = GetResource<Color>("TextColorDark");
                span.SetAppThemeColor(Span.TextColorProperty, textColor, textColor);
                return span;
            }

            private static Span CreateValueSpan(string path, double fontSize, string colorKey)
            {
                var span = new Span
                {
                    FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                    FontSize = fontSize
                };
                // The path is bound as given, with no converter or fallback; a missing property
                // leaves the span empty.
                span.SetBinding(Span.TextProperty, path);
                // Unlike caption spans, this colour tracks the resource key, so replacing the
                // resource updates the span.
                span.SetDynamicResource(Span.TextColorProperty, colorKey);
                return span;
            }

            private static T GetResource<T>(string key)
            {
                if (Application.Current != null
                    && Application.Current.Resources.TryGetValue(key, out var value)
                    && value is T typed)
                    return typed;
                return default(T);
            }
        }
    }
}
