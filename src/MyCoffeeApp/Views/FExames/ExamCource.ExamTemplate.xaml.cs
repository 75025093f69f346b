/*
 * Builds the item template for a list of exams in code. Each item becomes a rounded card whose
 * labels bind to the item's exam properties. CreateExamTemplate assembles the card and hands each
 * detail line to CreateDetailLabel. Colors and the font family come through FindResource, which
 * checks page resources before application resources. A tap on the card body sends the tapped item
 * to an ItemTapped command on an enclosing AllCourceExameViewModel binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuanoTra.ViewModel;
using MyCoffeeApp.Views.FExames;

namespace MyCoffeeApp.Views.FExames
{
    public partial class ExamCource : ContentPage
    {
        /// <summary>
        /// This is a resource key, not a family name; FindResource turns it into the font family
        /// string each time a label or span is built.
        /// </summary>
        private const string RegularFont = "MaterialFontFamilyRobotoRegular";

        private DataTemplate CreateExamTemplate()
        {
            // The factory runs once per displayed item, so every card gets its own view tree and
            // its bindings resolve against that item.
            return new DataTemplate(() =>
            {
                var card = new Xamarin.Forms.PancakeView.PancakeView
                {
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)FindResource("BottonColor"),
                    HorizontalOptions = LayoutOptions.Fill,
                    Border = new Xamarin.Forms.PancakeView.Border
                    {
                        Color = (Color)FindResource("BottonColor"),
                        Thickness = 2
                    },
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = new CornerRadius(8)
                };

                var grid = new Grid();

                var body = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The item's own binding context is the exam, so this looks up the visual tree for
                // the first AllCourceExameViewModel context and binds to its ItemTapped property.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("ItemTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AllCourceExameViewModel))));
                // The "." path binds the whole item, so the command receives the tapped exam
                // object itself.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                // Only the body carries the recognizer; the examFree label is added to the grid
                // outside it.
                body.GestureRecognizers.Add(tap);

                var header = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };

                var examName = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("TextColor"),
                    FontFamily = (string)FindResource(RegularFont),
                    FontSize = 18
                };
                examName.SetBinding(Label.TextProperty, "ExamName");
                header.Children.Add(examName);

                var centerRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var examCenter = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = (Color)FindResource("SystemGreenDark"),
                    FontFamily = (string)FindResource(RegularFont),
                    FontSize = 12
                };
                examCenter.SetBinding(Label.TextProperty, "ExamCenter");
                centerRow.Children.Add(examCenter);

                var modelAnswer = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = (Color)FindResource("SystemGreenDark"),
                    FontFamily = (string)FindResource(RegularFont),
                    FontSize = 12
                };
                modelAnswer.SetBinding(Label.TextProperty, "ModelStudentAnswer");
                centerRow.Children.Add(modelAnswer);

                header.Children.Add(centerRow);
                body.Children.Add(header);

                var details = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Each call yields one line of caption, bound value and unit; for example, an
                // ExamTime of 30 shows the time caption, then 30, then the minute unit.
                details.Children.Add(CreateDetailLabel(LayoutOptions.Start, "الاسئلة : ", "ExamQuestionCount", " سؤال "));
                details.Children.Add(CreateDetailLabel(LayoutOptions.Center, "الوقت  : ", "ExamTime", " دقيقة "));
                details.Children.Add(CreateDetailLabel(LayoutOptions.End, "الامتحان من  : ", "ExamMark", " درجة "));

                body.Children.Add(details);
                // Neither child sets a row or column, so body and examFree share cell 0,0, and
                // examFree's End/Start options place it over the body's top-right corner.
                grid.Children.Add(body);

                var examFree = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = (Color)FindResource("TextColorDark"),
                    FontFamily = (string)FindResource(RegularFont),
                    FontSize = 18,
                    BackgroundColor = Color.Red
                };
                examFree.SetBinding(Label.TextProperty, "ExamFree");
                grid.Children.Add(examFree);

                card.Content = grid;
                return card;
            });
        }

        /// <summary>
        /// The three spans are a fixed caption, a value bound to valuePath on the item, and a fixed
        /// unit. Value and unit share the SystemRedDark color, and the value is one point larger.
        /// </summary>
        private Label CreateDetailLabel(LayoutOptions horizontalOptions, string caption, string valuePath, string unit)
        {
            var captionSpan = new Span
            {
                FontFamily = (string)FindResource(RegularFont),
                FontSize = 13,
                Text = caption
            };
            // A dynamic resource keeps the caption color in step if the TextColor resource is
            // replaced later. The other colors are read once when the span is created.
            captionSpan.SetDynamicResource(Span.TextColorProperty, "TextColor");

            var valueSpan = new Span
            {
                FontFamily = (string)FindResource(RegularFont),
                FontSize = 14,
                TextColor = (Color)FindResource("SystemRedDark")
            };
            // The path resolves against the Label's binding context, which it inherits from the
            // card, so valuePath must name a property of the item.
            valueSpan.SetBinding(Span.TextProperty, valuePath);

            var unitSpan = new Span
            {
                FontFamily = (string)FindResource(RegularFont),
                FontSize = 13,
                Text = unit,
                TextColor = (Color)FindResource("SystemRedDark")
            };

            var formattedText = new FormattedString();
            formattedText.Spans.Add(captionSpan);
            formattedText.Spans.Add(valueSpan);
            formattedText.Spans.Add(unitSpan);

            return new Label
            {
                HorizontalOptions = horizontalOptions,
                FormattedText = formattedText
            };
        }

        private object FindResource(string key)
        {
            // Page resources are checked first, so a page key shadows an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary has the key; string casts pass that null
            // through, while Color casts throw.
            return null;
        }
    }
}
