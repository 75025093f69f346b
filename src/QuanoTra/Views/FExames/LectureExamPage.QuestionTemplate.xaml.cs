/*
 * Builds the view for one exam question in code: a counter badge, the question text shown either
 * in a web view or in an HTML label, and four tappable answer tiles. Every binding is a path
 * against whatever binding context the returned view receives, so one call yields a view that can
 * display any question item. The four answer tiles are registered by name in a name scope attached
 * to the root layout. Fonts, colors and the converter come from FindResource, which looks in the
 * page's resources before the application's.
 */
using HtmlImage;
using QuanoTra.Controls;
using QuanoTra.ViewModel;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    public partial class LectureExamPage : ContentPage
    {
        public LectureExamPage()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Each call builds a new tree with its own NameScope, so the names answer1 to answer4 can
        /// be registered again per view; registering one name twice in a single scope throws.
        /// </summary>
        private View CreateQuestionView()
        {
            INameScope scope = new NameScope();
            var layout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Names registered later by CreateAnswerView resolve within this tree's scope,
            // separate from the page's XAML scope.
            NameScope.SetNameScope(layout, scope);

            var countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 18
            };
            countLabel.SetBinding(Label.TextProperty, "CountQuestin");
            // Unlike the values read once through FindResource, a dynamic resource follows later
            // replacement of "TextColor" in the resource dictionaries.
            countLabel.SetDynamicResource(Label.TextColorProperty, "TextColor");

            // FindResource returns null for a missing key, and unboxing null to Color throws, so
            // "BottonColor" and "SystemRedDark" must exist in one of the two dictionaries.
            var countView = new PancakeView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(6),
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = (Color)FindResource("BottonColor"),
                Border = new Border { Color = (Color)FindResource("SystemRedDark"), Thickness = 2 },
                CornerRadius = new CornerRadius(8),
                Content = countLabel
            };
            layout.Children.Add(countView);

            var questionLayout = new StackLayout();

            var webGrid = new Grid();
            // VisibleWebView and VisibleHtml pick between two renderings of the same QuestionName;
            // both bindings are independent, so the item decides whether one, both or neither
            // shows.
            webGrid.SetBinding(VisualElement.IsVisibleProperty, "VisibleWebView");

            var webView = new MyWebView
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(5),
                HeightRequest = 280,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // HtmlSourceConverter turns the QuestionName string into a WebView source.
            webView.SetBinding(WebView.SourceProperty, new Binding("QuestionName", converter: (IValueConverter)FindResource("HtmlSourceConverter")));
            webGrid.Children.Add(webView);

            var fullscreenImage = new Image
            {
                Source = "fullscreen.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            fullscreenImage.SetValue(IconTintColorEffect.TintColorProperty, Color.Black);

            var fullscreenTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command comes from the nearest ancestor whose binding context is a
            // LectureExameViewModel, not from the question's own context. The question item
            // itself is passed as the parameter.
            fullscreenTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemsTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LectureExameViewModel))));
            // The "." path passes the whole binding context, the question item itself, as the
            // command parameter.
            fullscreenTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            fullscreenImage.GestureRecognizers.Add(fullscreenTap);
            webGrid.Children.Add(fullscreenImage);
            questionLayout.Children.Add(webGrid);

            var htmlLayout = new StackLayout();
            htmlLayout.SetBinding(VisualElement.IsVisibleProperty, "VisibleHtml");

            var htmlLabel = new HtmlLabel
            {
                Padding = new Thickness(-20, 0, 0, 0),
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            htmlLabel.SetBinding(Label.TextProperty, "QuestionName");
            htmlLayout.Children.Add(htmlLabel);
            questionLayout.Children.Add(htmlLayout);
            layout.Children.Add(questionLayout);

            var answersLayout = new StackLayout();
            // A disabled layout disables its children, so while SaveVisible is false no answer
            // tile reacts to taps.
            answersLayout.SetBinding(VisualElement.IsEnabledProperty, "SaveVisible");
            // Each tile gets its own handler; tiles 1 and 2 use border thickness 2, tiles 3 and 4
            // use 3, and tile 1 has padding 6 against 5 for the others.
            answersLayout.Children.Add(CreateAnswerView(scope, "answer1", "Choice1Color", "QuestionChoiceName1", 6, 2, TapGestureRecognizer_Tapped));
            answersLayout.Children.Add(CreateAnswerView(scope, "answer2", "Choice2Color", "QuestionChoiceName2", 5, 2, TapGestureRecognizer_Tapped_1));
            answersLayout.Children.Add(CreateAnswerView(scope, "answer3", "Choice3Color", "QuestionChoiceName3", 5, 3, TapGestureRecognizer_Tapped_2));
            answersLayout.Children.Add(CreateAnswerView(scope, "answer4", "Choice4Color", "QuestionChoiceName4", 5, 3, TapGestureRecognizer_Tapped_3));
            layout.Children.Add(answersLayout);

            return layout;
        }

        /// <summary>
        /// Builds one answer tile: a bold label bound to textPath inside a rounded PancakeView
        /// whose background binds to colorPath, wrapped in a Grid that carries the tap recognizer.
        /// </summary>
        private View CreateAnswerView(INameScope scope, string name, string colorPath, string textPath, double padding, int borderThickness, EventHandler tapped)
        {
            var answerLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("SystemYellow"),
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            answerLabel.SetBinding(Label.TextProperty, textPath);
            // Locally set properties take precedence over style setters, so the "LabelMedium"
            // style cannot override the colour, font family or alignment set above.
            answerLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelMedium");

            var answerView = new PancakeView
            {
                StyleId = name,
                Padding = new Thickness(padding),
                Margin = new Thickness(5, 0, 5, 0),
                Border = new Border { Color = (Color)FindResource("BottonColor"), Thickness = borderThickness },
                CornerRadius = new CornerRadius(15),
                Content = new StackLayout { Children = { answerLabel } }
            };
            answerView.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            // The name is also set as StyleId; the tap recognizer sits on the wrapping Grid, so a
            // handler's sender is the Grid rather than this named view.
            scope.RegisterName(name, answerView);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.Tapped += tapped;

            var answerGrid = new Grid();
            answerGrid.GestureRecognizers.Add(tap);
            answerGrid.Children.Add(answerView);
            return answerGrid;
        }

        /// <summary>
        /// Checks only the page's own Resources, then Application.Current.Resources; ancestor
        /// elements are not searched, and a key found in neither yields null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
