/*
 * Builds one collapsible card per course for the exam page, with its data coming through bindings
 * on the inherited BindingContext: ExamCount, CourseName and StudentPay fill the header, and Exams
 * feeds the list of items in the body. CreateCourseView assembles a header grid and a hidden
 * details grid inside a Community Toolkit Expander. MainExpander_Tapped then keeps the details
 * visible only while that expander is open. Colors and fonts are looked up by resource key, so
 * they follow the app's resource dictionary.
 */
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views.FExames
{
    public partial class ExamCource : ContentPage
    {
        /// <summary>
        /// Returns a new, independent view tree on each call, so every card has its own expander
        /// and details grid; the caller must supply a binding context that exposes the four bound
        /// property names.
        /// </summary>
        private View CreateCourseView()
        {
            // Column 0 is a fixed 130 units for the exam count and column 1 takes all the
            // remaining width; on a 400-unit-wide card that leaves 270 for the course name and
            // payment.
            var courseGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(130) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            // SetDynamicResource keeps the color linked to the "BottonColor" key, so replacing
            // that resource at runtime recolors the header without rebuilding it.
            courseGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottonColor");

            // Added to column 0 with no explicit column, this faint tint sits behind countLayout,
            // which is added later and therefore draws on top of it.
            var countBox = new BoxView { Opacity = 0.2 };
            countBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "SystemRed");
            courseGrid.Children.Add(countBox);

            var countLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var countTitle = new Label
            {
                Text = "عدد الامتحانات",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            countTitle.SetDynamicResource(Label.TextColorProperty, "SystemGreenDark");
            countTitle.SetDynamicResource(Label.FontFamilyProperty, "MaterialFontFamilyRobotoBold");
            countLayout.Children.Add(countTitle);

            // The negative top margin pulls the number up close to the title above it.
            var countLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 0),
                FontAttributes = FontAttributes.Bold
            };
            countLabel.SetBinding(Label.TextProperty, "ExamCount");
            countLayout.Children.Add(countLabel);

            courseGrid.Children.Add(countLayout);

            var courseLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20)
            };
            // Places the name and payment block in the star-sized second column, to the right of
            // the count block.
            Grid.SetColumn(courseLayout, 1);

            var courseNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 26,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -10, 0, 0),
                FontAttributes = FontAttributes.Bold
            };
            courseNameLabel.SetBinding(Label.TextProperty, "CourseName");
            courseLayout.Children.Add(courseNameLabel);

            var payLabel = new Label
            {
                Opacity = 0.85,
                FontSize = 14,
                Margin = new Thickness(0, -5, 0, 0)
            };
            payLabel.SetBinding(Label.TextProperty, "StudentPay");
            payLabel.SetDynamicResource(Label.TextColorProperty, "SystemRedDark");
            payLabel.SetDynamicResource(Label.FontFamilyProperty, "MaterialFontFamilyRobotoRegular");
            courseLayout.Children.Add(payLabel);

            courseGrid.Children.Add(courseLayout);

            var examsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            // Each item in the bound Exams collection becomes one child of this layout.
            examsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Exams");
            // Each item in Exams gets its own view from CreateExamTemplate.
            BindableLayout.SetItemTemplate(examsLayout, CreateExamTemplate());

            var detailsStack = new StackLayout
            {
                Spacing = 10,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { examsLayout }
            };

            // Starts hidden so a new card shows only its header; the tap handler reveals it when
            // the card is expanded.
            var detailsView = new Grid
            {
                StyleId = "DetailsView",
                Padding = new Thickness(10),
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { detailsStack }
            };

            // The collapse animation runs for 500 milliseconds.
            var mainExpander = new Expander
            {
                StyleId = "MainExpander",
                CollapseAnimationLength = 500,
                Header = courseGrid,
                Content = detailsView
            };
            // Every card subscribes the same handler, which tells cards apart through the sender
            // rather than through any captured variable.
            mainExpander.Tapped += MainExpander_Tapped;

            // Zero padding lets the header grid reach the frame's edges, and the transparent
            // background leaves the header's own color visible.
            return new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = new Grid
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { mainExpander }
                }
            };
        }

        private void MainExpander_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cast relies on this handler being attached only to expanders built in
                // CreateCourseView.
                var mainExpander = (Expander)sender;
                // Content is the details grid assigned when the expander was built.
                var detailsView = mainExpander.Content;

                // The expander has already flipped IsExpanded when this handler runs, so the
                // details show exactly while the card is expanded.
                if (mainExpander.IsExpanded)
                {
                    detailsView.IsVisible = true;

                }
                else
                {
                    detailsView.IsVisible = false;
                }
            }
            catch
            {

            }
        }
    }
}
