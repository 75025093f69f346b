/*
 * Builds, in code, the layout for one exam question, with every binding resolved against the
 * question item it inherits as binding context. CreateQuestionView stacks a count badge, then the
 * question text, then four answer cards from CreateAnswerView and an optional comment row. The
 * question text sits in both a web view and an HTML label, and two visibility flags choose which
 * one shows. Taps on the full-screen icon and on the comment row run commands found on the
 * ancestor LectureExameAnswerViewModel and pass the item itself. Colors, fonts and converters come
 * from GetResource, which checks page resources before application resources.
 */
namespace QuanoTra.Views.FExames
{
    using Rg.Plugins.Popup.Services;
    using QuanoTra.ViewModel;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.PancakeView;
    using QuanoTra.Controls;

    [XamlFilePath("Views\\FExames\\LectureAnswerExamPage.xaml")]
    public partial class LectureAnswerExamPage : ContentPage
    {
        /// <summary>
        /// The page creates its own LectureExameAnswerViewModel, and this is the ancestor binding
        /// context that the tap commands in CreateQuestionView look up by type.
        /// </summary>
        public LectureAnswerExamPage()
        {
            InitializeComponent();
            BindingContext = new LectureExameAnswerViewModel();
        }

        /// <summary>
        /// Returns the root StackLayout typed as object. No binding context is set here, so paths
        /// such as CountQuestin and QuestionName resolve against whatever context the view
        /// inherits.
        /// </summary>
        private object CreateQuestionView()
        {
            var root = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 18
            };
            // The path is used exactly as spelled. If the item has no such property, the binding
            // fails without an exception and the label stays empty.
            countLabel.SetBinding(Label.TextProperty, "CountQuestin");
            // Unlike the one-time GetResource lookups, a dynamic resource follows later changes to
            // TextColorDark.
            countLabel.SetDynamicResource(Label.TextColorProperty, "TextColorDark");

            root.Children.Add(new PancakeView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(6),
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = GetResource<Color>("BottonColor"),
                Border = new Border { Color = GetResource<Color>("SystemRedDark"), Thickness = 2 },
                CornerRadius = new CornerRadius(8),
                Content = countLabel
            });

            var webView = new MyWebView
            {
                Margin = new Thickness(5),
                HeightRequest = 280,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The same QuestionName string feeds both this web view, through HtmlSourceConverter,
            // and the HTML label below. VisibleWebView and VisibleHtml decide which of the two is
            // shown.
            webView.SetBinding(WebView.SourceProperty, new Binding("QuestionName", converter: GetResource<IValueConverter>("HtmlSourceConverter")));

            var fullScreenImage = new Image
            {
                Source = "fullscreen.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            IconTintColorEffect.SetTintColor(fullScreenImage, Color.Black);
            var fullScreenTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command comes from the nearest ancestor whose binding context is a
            // LectureExameAnswerViewModel. It is not taken from the question item, which is only
            // passed as the parameter.
            fullScreenTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemsTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LectureExameAnswerViewModel))));
            // The dot path passes the whole binding context, the question item, as the command
            // parameter.
            fullScreenTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            fullScreenImage.GestureRecognizers.Add(fullScreenTap);

            // Both children share the single grid cell, so the icon, aligned End on both axes,
            // overlays the bottom-right corner of the 280-high web view.
            var webViewGrid = new Grid { Children = { webView, fullScreenImage } };
            webViewGrid.SetBinding(VisualElement.IsVisibleProperty, "VisibleWebView");

            var htmlLabel = new HtmlImage.HtmlLabel
            {
                Padding = new Thickness(-20, 0, 0, 0),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            htmlLabel.SetBinding(Label.TextProperty, "QuestionName");

            var htmlStack = new StackLayout { Children = { htmlLabel } };
            // htmlStack is shown according to VisibleHtml, independently of webViewGrid. The two
            // flags are not tied together here, so both views, or neither, can be visible at once.
            htmlStack.SetBinding(VisualElement.IsVisibleProperty, "VisibleHtml");

            root.Children.Add(new StackLayout { Children = { webViewGrid, htmlStack } });

            var hintLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "للشرح التوضيحى للسؤال >>>>",
                TextColor = GetResource<Color>("BottonColor"),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var tapLabel = new Label
            {
                WidthRequest = 60,
                FontSize = 12,
                TextColor = GetResource<Color>("TextColorDark"),
                Margin = new Thickness(5),
                Text = "  اضغط هنا  ",
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var tapStack = new StackLayout
            {
                BackgroundColor = GetResource<Color>("BottonColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { tapLabel }
            };

            var commentRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { hintLabel, tapStack }
            };
            // NullToBoolConverter applied to QuestionCommentDetail sets the row's visibility.
            // Because the tap recognizer is attached to the whole row, tapping either the hint
            // text or the boxed label runs CommentItemsTapped.
            commentRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuestionCommentDetail", converter: GetResource<IValueConverter>("NullToBoolConverter")));
            var commentTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            commentTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CommentItemsTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LectureExameAnswerViewModel))));
            commentTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            commentRow.GestureRecognizers.Add(commentTap);

            // The four answers differ only in padding and border width. The first has padding 6,
            // the rest have 5. The first two have a border of 2, the last two a border of 3. Each
            // one binds its own color and text property.
            root.Children.Add(new StackLayout
            {
                Children =
                {
                    CreateAnswerView("answer1", 6, 2, "Choice1Color", "QuestionChoiceName1"),
                    CreateAnswerView("answer2", 5, 2, "Choice2Color", "QuestionChoiceName2"),
                    CreateAnswerView("answer3", 5, 3, "Choice3Color", "QuestionChoiceName3"),
                    CreateAnswerView("answer4", 5, 3, "Choice4Color", "QuestionChoiceName4"),
                    commentRow
                }
            });

            return root;
        }

        /// <summary>
        /// Wraps one answer label in a rounded card inside a single-cell Grid. name becomes the
        /// card's StyleId, the background comes from colorPath and the text from textPath, all
        /// resolved against the inherited item. For example, answer3 gets padding 5 on every side
        /// and a border 3 units thick.
        /// </summary>
        private Grid CreateAnswerView(string name, double padding, int borderThickness, string colorPath, string textPath)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = GetResource<Color>("SystemYellow"),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(Label.TextProperty, textPath);
            // Values set directly on the label, such as its bold font and yellow color, override
            // any setters in the LabelMedium style for the same properties.
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelMedium");

            var answer = new PancakeView
            {
                StyleId = name,
                Padding = new Thickness(padding),
                Margin = new Thickness(5, 0, 5, 0),
                Border = new Border { Color = GetResource<Color>("BottonColor"), Thickness = borderThickness },
                CornerRadius = new CornerRadius(15),
                Content = new StackLayout { Children = { label } }
            };
            // Binding the background color lets the item change each answer's color after the view
            // is built. The border color stays fixed at the value looked up here.
            answer.SetBinding(VisualElement.BackgroundColorProperty, colorPath);

            return new Grid { Children = { answer } };
        }

        /// <summary>
        /// Looks up the key in the page's Resources first, then in Application.Current.Resources.
        /// The application indexer throws if the key is in neither, and the cast throws if the
        /// stored value is not a T.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
