/*
 * Builds the new-question page's visual tree in code. It shows a question counter, the question in
 * either a web view or an HTML label (chosen by the bound VisibleWebView and VisibleHtml flags),
 * four tappable answer cards, and previous/save/next buttons. Every binding names a property on
 * the page's binding context, which is set elsewhere. Colors and fonts come from the application's
 * resource dictionary, so those keys must exist before InitializeComponent runs.
 */
using ConnectionChangeFormsSample.Views;
using HtmlImage;
using MyCoffeeApp.Models;
using QuanoTra.Controls;
using QuanoTra.Models;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using MonkeyCache.FileStore;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.QustionBank
{
    public partial class NewQustionBankPage : ContentPage
    {
        private PancakeView answer1, answer2, answer3, answer4;

        private void InitializeComponent()
        {
            var htmlSourceConverter = new QuanoTra.Converters.HtmlSourceConverter();
            Resources = new ResourceDictionary
            {
                { "Bti", new xamarinchatsr.Converters.ImageSourceConverter() },
                { "HtmlSourceConverter", htmlSourceConverter }
            };

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                (Color)StaticResource("WindowBackgroundColor"),
                (Color)StaticResource("WindowBackgroundColorDark"));

            var titleLabel = new Label
            {
                Text = "اسئلة جديدة",
                FontFamily = (string)StaticResource("MaterialFontFamilyRobotoBold"),
                FontSize = 24,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            NavigationPage.SetTitleView(this, titleLabel);

            var countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = (string)StaticResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 20
            };
            countLabel.SetBinding(Label.TextProperty, "QustionCount");
            countLabel.SetDynamicResource(Label.TextColorProperty, "BottonTextColor");

            var countLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 250,
                HeightRequest = 30,
                Children = { countLabel }
            };
            countLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottonColor");

            var webView = new MyWebView
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(5),
                HeightRequest = 280,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            webView.SetBinding(WebView.SourceProperty, new Binding("QuestionName", converter: htmlSourceConverter));

            var fullScreenImage = new Image
            {
                Source = "fullscreen.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            fullScreenImage.SetValue(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, Color.Black);
            var fullScreenTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            fullScreenTap.Tapped += TapGestureRecognizer_Tapped_4;
            fullScreenImage.GestureRecognizers.Add(fullScreenTap);

            var webViewGrid = new Grid { Children = { webView, fullScreenImage } };
            webViewGrid.SetBinding(VisualElement.IsVisibleProperty, "VisibleWebView");

            var htmlLabel = new HtmlLabel
            {
                Padding = new Thickness(-20, 0, 0, 0),
                FontFamily = (string)StaticResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            htmlLabel.SetBinding(Label.TextProperty, "QuestionName");

            var htmlLayout = new StackLayout { Children = { htmlLabel } };
            htmlLayout.SetBinding(VisualElement.IsVisibleProperty, "VisibleHtml");

            var questionLayout = new StackLayout
            {
                HeightRequest = 280,
                Children = { webViewGrid, htmlLayout }
            };

            answer1 = CreateAnswerCard("Choice1", 6, 2);
            answer2 = CreateAnswerCard("Choice2", 5, 2);
            answer3 = CreateAnswerCard("Choice3", 5, 3);
            answer4 = CreateAnswerCard("Choice4", 5, 3);

            var answersLayout = new StackLayout
            {
                Children =
                {
                    CreateAnswerRow(answer1, TapGestureRecognizer_Tapped),
                    CreateAnswerRow(answer2, TapGestureRecognizer_Tapped_1),
                    CreateAnswerRow(answer3, TapGestureRecognizer_Tapped_2),
                    CreateAnswerRow(answer4, TapGestureRecognizer_Tapped_3)
                }
            };
            answersLayout.SetBinding(VisualElement.IsEnabledProperty, "SaveVisible");

            var lastButton = CreateNavigationButton("LastComand");
            lastButton.Text = "السابق";
            lastButton.BackgroundColor = Color.Red;
            lastButton.SetBinding(VisualElement.IsVisibleProperty, "LastVisible");

            var saveButton = CreateNavigationButton("SaveComand");
            saveButton.Text = "حفظ";
            saveButton.BackgroundColor = (Color)StaticResource("BottonColor");
            saveButton.SetBinding(VisualElement.IsVisibleProperty, "SaveVisible");

            var nextButton = CreateNavigationButton("NextComand");
            nextButton.BackgroundColor = Color.Orange;
            nextButton.SetBinding(Button.TextProperty, "NextName");
            nextButton.SetBinding(VisualElement.IsVisibleProperty, "NextVisible");

            var buttonsLayout = new StackLayout
            {
                Margin = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                Children = { lastButton, saveButton, nextButton }
            };
            buttonsLayout.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Visible", converter: (IValueConverter)StaticResource("InverseBoolConverter")));

            var footerLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Children = { buttonsLayout }
            };

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                Spacing = 10,
                Children = { countLayout, questionLayout, answersLayout, footerLayout }
            };

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft,
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            new ConnectionViewWithAnimation(),
                            new ScrollView { Content = contentLayout }
                        }
                    }
                }
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColorPrimary");

            Content = rootGrid;
        }

        private static object StaticResource(string key)
        {
            // Reads only the application dictionary, not the page's own Resources, so the
            // converters registered at the top of InitializeComponent are not found through this
            // helper.
            return Application.Current.Resources[key];
        }

        private static PancakeView CreateAnswerCard(string choice, double padding, int borderThickness)
        {
            var choiceLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)StaticResource("SystemYellow"),
                FontFamily = (string)StaticResource("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // For choice "Choice1" the label binds to Choice1Name, and the card's background binds
            // to Choice1Color.
            choiceLabel.SetBinding(Label.TextProperty, choice + "Name");
            choiceLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelMedium");

            var card = new PancakeView
            {
                Padding = new Thickness(padding),
                Margin = new Thickness(5, 0, 5, 0),
                Border = new Border
                {
                    Color = (Color)StaticResource("BottonColor"),
                    Thickness = borderThickness
                },
                CornerRadius = new CornerRadius(15),
                Content = new StackLayout { Children = { choiceLabel } }
            };
            card.SetBinding(VisualElement.BackgroundColorProperty, choice + "Color");
            return card;
        }

        private static Grid CreateAnswerRow(View card, EventHandler tapped)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The gesture sits on the wrapping grid rather than the card, so taps anywhere in the
            // row reach the handler.
            tap.Tapped += tapped;
            var row = new Grid { Children = { card } };
            row.GestureRecognizers.Add(tap);
            return row;
        }

        private static Button CreateNavigationButton(string command)
        {
            var button = new Button
            {
                HeightRequest = 60,
                WidthRequest = 100,
                CornerRadius = 10,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                BorderWidth = 2,
                FontFamily = (string)StaticResource("MaterialFontFamilyRobotoRegular"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            button.SetDynamicResource(Button.TextColorProperty, "BottonTextColor");
            // For example, "NextComand" binds to that command property. Each caller then sets the
            // button's text, background and visibility.
            button.SetBinding(Button.CommandProperty, command);
            return button;
        }
    }
}
