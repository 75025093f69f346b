/*
 * Builds in code the card shown for each exam item in a list, used through a DataTemplate whose
 * factory creates a fresh card for every item. CreateExamCard assembles a rounded card from
 * helper-built labels and spans, each bound by path to a property of the item's binding context,
 * so the cards hold no state of their own. A tap on a card's body sends the item itself to a
 * command on the nearest ancestor view model of type AllExameViewModel.
 */
using System;
using QuanoTra.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    public partial class ExamMonth : ContentPage
    {

        /// <summary>
        /// The property returns a new DataTemplate on each read; the template calls CreateExamCard
        /// once per displayed item.
        /// </summary>
        private DataTemplate ExamTemplate => new DataTemplate(CreateExamCard);

        /// <summary>
        /// The text comes from a binding on path, so the label shows nothing until a binding
        /// context is set; the colour and font are looked up by key once, when the label is built.
        /// </summary>
        private Label CreateLabel(string path, LayoutOptions horizontal, string colorKey, double fontSize)
        {
            var label = new Label
            {
                HorizontalOptions = horizontal,
                TextColor = GetResource<Color>(colorKey),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = fontSize
            };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        private Span CreateCaptionSpan(string text)
        {
            var span = new Span
            {
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 13,
                Text = text
            };
            // This span is the only one using a dynamic resource, so the caption colour follows
            // later changes to "TextColorDark", unlike the colours read once in the other helpers.
            span.SetDynamicResource(Span.TextColorProperty, "TextColorDark");
            return span;
        }

        private Span CreateValueSpan(string path)
        {
            var span = new Span
            {
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 14,
                TextColor = GetResource<Color>("SystemRedDark")
            };
            span.SetBinding(Span.TextProperty, path);
            return span;
        }

        private Span CreateUnitSpan(string text)
        {
            return new Span
            {
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 13,
                Text = text,
                TextColor = GetResource<Color>("SystemRedDark")
            };
        }

        /// <summary>
        /// Joins three spans into one label, a fixed caption, the bound value and a fixed unit, so
        /// a value of 20 renders as caption, then 20, then unit.
        /// </summary>
        private Label CreateInfoLabel(LayoutOptions horizontal, string caption, string path, string unit)
        {
            var formatted = new FormattedString();
            formatted.Spans.Add(CreateCaptionSpan(caption));
            formatted.Spans.Add(CreateValueSpan(path));
            formatted.Spans.Add(CreateUnitSpan(unit));
            return new Label
            {
                HorizontalOptions = horizontal,
                FormattedText = formatted
            };
        }

        private View CreateExamCard()
        {
            var card = new PancakeView
            {
                Padding = new Thickness(10),
                BackgroundColor = GetResource<Color>("BottonColor"),
                HorizontalOptions = LayoutOptions.Fill,
                Border = new Border { Color = GetResource<Color>("BottonColor"), Thickness = 2 },
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 8
            };

            var grid = new Grid();

            var body = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // FindAncestorBindingContext walks up the visual tree to the first binding context of
            // type AllExameViewModel and binds to its ItemTapped; without such an ancestor the tap
            // has no command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("ItemTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AllExameViewModel))));
            // The "." path passes the card's whole exam item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            body.GestureRecognizers.Add(tap);

            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            header.Children.Add(CreateLabel("ExamName", LayoutOptions.CenterAndExpand, "TextColorDark", 18));

            var details = new StackLayout { Orientation = StackOrientation.Horizontal };
            details.Children.Add(CreateLabel("ExamCenter", LayoutOptions.Start, "SystemGreenDark", 12));
            details.Children.Add(CreateLabel("ModelStudentAnswer", LayoutOptions.EndAndExpand, "SystemGreenDark", 12));
            header.Children.Add(details);
            body.Children.Add(header);

            var info = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The three info labels are bound to the question count, the time and the mark, each
            // followed by its unit text.
            info.Children.Add(CreateInfoLabel(LayoutOptions.Start, "الاسئلة : ", "ExamQuestionCount", " سؤال "));
            info.Children.Add(CreateInfoLabel(LayoutOptions.Center, "الوقت  : ", "ExamTime", " دقيقة "));
            info.Children.Add(CreateInfoLabel(LayoutOptions.End, "الامتحان من  : ", "ExamMark", " درجة "));
            body.Children.Add(info);

            // The body and the free label are both added without a row or column, so they share
            // the grid's single cell and overlap.
            grid.Children.Add(body);

            // Set to End horizontally and Start vertically, this label sits over the top end
            // corner of the body rather than below it.
            var free = CreateLabel("ExamFree", LayoutOptions.End, "TextColorDark", 18);
            free.VerticalOptions = LayoutOptions.Start;
            free.BackgroundColor = Color.Red;
            grid.Children.Add(free);

            card.Content = grid;
            return card;
        }
    }
}
