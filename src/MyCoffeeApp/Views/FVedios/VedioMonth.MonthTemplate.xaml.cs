/*
 * Builds, in code, the card shown for each month item: a Frame holding a Grid holding an Expander,
 * whose header is a two-column Grid and whose content is a hidden Grid with a bindable list of
 * lectures. FindTemplateResource supplies every named color and font, checking the page's own
 * Resources before the application's. All bindings use relative paths, so they resolve against
 * whatever binding context the returned frame receives. Each call gives the frame a fresh name
 * scope that registers the expander and the details grid.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FVedios
{
    public partial class VedioMonth : ContentPage
    {
        /// <summary>
        /// A key defined in the page's Resources wins over the same key at application level. The
        /// cast is unchecked, so a resource stored as another type throws InvalidCastException, and
        /// a key missing from both dictionaries makes the application indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private T FindTemplateResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one month card for the template. The header shows the month, the lecture count
        /// and the payment state. The collapsible content lists that month's lectures, and each
        /// lecture uses CreateLectureTemplate. The bindings resolve against the month item that the
        /// template is applied to.
        /// </summary>
        private object LoadMonthTemplate()
        {
            // The star widths split the header 1:3, so the month column takes a quarter of the
            // width and the info column three quarters.
            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = FindTemplateResource<Color>("BottonColor"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            // No row or column is set, so the box fills cell (0,0). The month stack added later to
            // the same cell draws on top of this faint tint.
            header.Children.Add(new BoxView
            {
                BackgroundColor = FindTemplateResource<Color>("SystemRed"),
                Opacity = 0.2
            });

            var monthStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            monthStack.Children.Add(new Label
            {
                Text = "شهر",
                TextColor = FindTemplateResource<Color>("SystemGreenDark"),
                FontFamily = FindTemplateResource<string>("MaterialFontFamilyRobotoBold"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            });

            // The negative top margin pulls the bound month value up under its title label.
            var monthLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 0),
                FontAttributes = FontAttributes.Bold
            };
            monthLabel.SetBinding(Label.TextProperty, "Lecturemonth");
            monthStack.Children.Add(monthLabel);

            header.Children.Add(monthStack);

            var infoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20)
            };
            // Placing the info stack in column 1 keeps it beside the month column rather than
            // stacked over it.
            Grid.SetColumn(infoStack, 1);

            var countTitleSpan = new Span
            {
                FontFamily = FindTemplateResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                TextColor = FindTemplateResource<Color>("TextColorDark"),
                Text = "عدد المحاضرات : "
            };

            // This span has no text of its own. Its text comes only from the LectureCount binding
            // and follows the fixed title span in the same label.
            var countSpan = new Span
            {
                FontFamily = FindTemplateResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 17,
                TextColor = Color.Red
            };
            countSpan.SetBinding(Span.TextProperty, "LectureCount");

            infoStack.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = new FormattedString
                {
                    Spans = { countTitleSpan, countSpan }
                }
            });

            var payLabel = new Label
            {
                Opacity = 0.85,
                TextColor = FindTemplateResource<Color>("SystemRedDark"),
                FontFamily = FindTemplateResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 14,
                Margin = new Thickness(0, -5, 0, 0)
            };
            // StudentPay is shown as the label text without formatting, so the value's string form
            // appears as-is.
            payLabel.SetBinding(Label.TextProperty, "StudentPay");
            infoStack.Children.Add(payLabel);

            header.Children.Add(infoStack);

            var lectureList = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            // Each element of the item's Lecture collection becomes one child built from
            // CreateLectureTemplate. An empty or null collection leaves the list with no children.
            lectureList.SetBinding(BindableLayout.ItemsSourceProperty, "Lecture");
            BindableLayout.SetItemTemplate(lectureList, CreateLectureTemplate());

            var detailsStack = new StackLayout
            {
                Spacing = 10,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            detailsStack.Children.Add(lectureList);

            // The details grid starts hidden. The only other wrapper it gets is the Expander
            // content slot below.
            var detailsView = new Grid
            {
                Padding = new Thickness(10),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            detailsView.Children.Add(detailsStack);

            var mainExpander = new Expander();
            mainExpander.Tapped += MainExpander_Tapped;
            // The collapse animation length is set to 500 milliseconds. Expanding keeps the
            // Expander's default.
            mainExpander.CollapseAnimationLength = 500;
            mainExpander.Header = header;
            mainExpander.Content = detailsView;

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.Children.Add(mainExpander);

            var frame = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = grid
            };

            // A new scope per frame lets every card register the same names without clashing with
            // other cards.
            var nameScope = new NameScope();
            NameScope.SetNameScope(frame, nameScope);
            ((INameScope)nameScope).RegisterName("MainExpander", mainExpander);
            // A StyleId is set only when none exists, so it matches the registered name without
            // overwriting an existing one.
            if (mainExpander.StyleId == null)
                mainExpander.StyleId = "MainExpander";
            ((INameScope)nameScope).RegisterName("DetailsView", detailsView);
            if (detailsView.StyleId == null)
                detailsView.StyleId = "DetailsView";

            // The frame is returned as object, the type a template content factory returns.
            return frame;
        }
    }
}
