/*
 * Builds, in code, one collapsible card that summarises a month of exams. Tapping the header,
 * which shows the bound month, exam count and pay text, toggles a details area that lists each
 * bound exam through CreateExamCard. Colours and fonts are looked up by key, first in the page's
 * resources and then in the application's. Every binding resolves against whatever BindingContext
 * the returned frame inherits. The expander's tap goes to MainExpander_Tapped, which finds the
 * card's parts through a name scope attached to the frame.
 */
using MyCoffeeApp.Models;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModel;
using Octane.Xamarin.Forms.VideoPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Timers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MonkeyCache.FileStore;

namespace MyCoffeeApp.Views.FExames
{
    public partial class ExamMonth : ContentPage
    {
        /// <summary>
        /// The page's own dictionary wins over the application's. A key missing from both, or a
        /// stored value of another type, throws instead of giving a default.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            // Application.Current must already exist here.
            return (T)Application.Current.Resources[key];
        }

        private View CreateExamMonthView()
        {
            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("BottonColor")
            };
            // The two star columns split the width 1:3, so a 400-unit-wide header gives 100 to the
            // month cell and 300 to the info cell.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // With no column set, the tint sits in column 0 at 20% opacity, behind the month text
            // that is also placed there.
            header.Children.Add(new BoxView
            {
                BackgroundColor = GetResource<Color>("SystemRed"),
                Opacity = 0.2
            });

            var monthLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            monthLayout.Children.Add(new Label
            {
                Text = "شهر",
                TextColor = GetResource<Color>("SystemGreenDark"),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoBold"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            });
            var monthLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 0),
                FontAttributes = FontAttributes.Bold
            };
            // The path is resolved on the inherited BindingContext. A path that does not exist
            // leaves the label empty and raises no error.
            monthLabel.SetBinding(Label.TextProperty, "Exammonth");
            monthLayout.Children.Add(monthLabel);
            header.Children.Add(monthLayout);

            var infoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20)
            };
            // The info block goes in the wider 3-star column.
            Grid.SetColumn(infoLayout, 1);

            var countSpan = new Span
            {
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 17,
                TextColor = Color.Red
            };
            // Only the count span is bound. The caption span added before it keeps its fixed text,
            // so the label reads caption first, then the number.
            countSpan.SetBinding(Span.TextProperty, "ExamCount");
            var countText = new FormattedString();
            countText.Spans.Add(new Span
            {
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                TextColor = GetResource<Color>("TextColorDark"),
                Text = "عدد الامتحانات : "
            });
            countText.Spans.Add(countSpan);
            infoLayout.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = countText
            });

            // The pay line keeps its own colour and font even while StudentPay is still unset.
            var payLabel = new Label
            {
                Opacity = 0.85,
                TextColor = GetResource<Color>("SystemRedDark"),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 14,
                Margin = new Thickness(0, -5, 0, 0)
            };
            payLabel.SetBinding(Label.TextProperty, "StudentPay");
            infoLayout.Children.Add(payLabel);
            header.Children.Add(infoLayout);

            var examsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            // Each item in the bound Exams collection gets one view built by CreateExamCard.
            // If the collection is null or empty, no rows are shown.
            examsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Exams");
            // The Func-based DataTemplate calls CreateExamCard once for each item, so every exam
            // gets a fresh view.
            BindableLayout.SetItemTemplate(examsLayout, new DataTemplate(CreateExamCard));

            var detailsLayout = new StackLayout
            {
                Spacing = 10,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            detailsLayout.Children.Add(examsLayout);

            // The details grid starts hidden even though it is the expander's content. Its
            // visibility is changed separately from the expander's own state.
            var detailsView = new Grid
            {
                StyleId = "DetailsView",
                Padding = new Thickness(10),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            detailsView.Children.Add(detailsLayout);

            var mainExpander = new Expander
            {
                StyleId = "MainExpander",
                CollapseAnimationLength = 500u,
                Header = header,
                Content = detailsView
            };
            // The handler is attached per card, so each card's tap reports its own expander as the
            // sender.
            mainExpander.Tapped += MainExpander_Tapped;

            var container = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            container.Children.Add(mainExpander);

            // With zero padding and a transparent background, the header reaches the frame's edges
            // and only the shadow outlines the card.
            var frame = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = container
            };
            // Each card gets its own name scope, so MainExpander_Tapped finds this card's
            // "DetailsView" by name.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            // The frame is the root of the scope, so the same names on other cards never collide.
            Xamarin.Forms.Internals.NameScope.SetNameScope(frame, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("MainExpander", mainExpander);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("DetailsView", detailsView);
            // The caller places and sizes the returned frame. Its bindings take effect once it
            // receives a BindingContext.
            return frame;
        }
    }
}
