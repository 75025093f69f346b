/*
 * Builds the exam-answer page and, in code, the visual tree for a single question, bound by
 * property paths to whatever object becomes its binding context. The constructor loads the XAML
 * and, on Android only, appends an extra web view to a layout from that XAML. LoadQuestionTemplate
 * stacks a counter badge, the question shown either as a web view or as an HTML label, four answer
 * cards from CreateAnswer and an explanation link row. Tap gestures from CreateTapGesture send the
 * tapped item to commands on an ancestor DetailsExameAnswerViewModel. Colours, fonts and
 * converters come from FindResource, which checks page resources before application resources.
 */
using HtmlImage;
using QuanoTra.Controls;
using QuanoTra.ViewModel;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    public partial class AnswerExamPage : ContentPage
    {
        public AnswerExamPage()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // InitializeComponent must run before stackEgo is used, because that field is only
                // set once the XAML is loaded.
                this.InitializeComponent();
                WebView webView = new WebView();
                webView.Source = new UrlWebViewSource
                {
                    Url = "http://www.youtube.com/embed/SnbrAnvmhBM/?controls=0'"+" frameborder='0'"+" allowfullscreen></iframe>",
                };
                // The web view is appended after the children declared in XAML, so it appears last
                // in stackEgo.
                stackEgo.Children.Add(webView);
            }
            else
            {
                InitializeComponent();
            }
                
        }

        protected override void OnAppearing()
        {
        }


        private void Handle_Tapped(object sender, EventArgs args)
        {
            // Copying the tapped layout's binding context to the page makes every page-level
            // binding resolve against that item.
            Layout<View> tappedView = sender as StackLayout;
            this.BindingContext = tappedView.BindingContext;
        }

        /// <summary>
        /// Returns a fresh tree on each call, so each question gets its own controls, name scope
        /// and bindings.
        /// </summary>
        private object LoadQuestionTemplate()
        {
            StackLayout root = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // A separate name scope on the root lets the answer cards be registered by name within
            // this one question. Repeated calls then do not collide on "answer1" to "answer4".
            Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(root, nameScope);

            // Question counter
            Label countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 18
            };
            // Unlike the fixed colours read once through FindResource, the text colour is a
            // dynamic resource and follows later changes to "TextColorDark".
            countLabel.SetBinding(Label.TextProperty, "CountQuestin");
            countLabel.SetDynamicResource(Label.TextColorProperty, "TextColorDark");

            PancakeView countView = new PancakeView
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
            root.Children.Add(countView);

            // Question content
            StackLayout questionStack = new StackLayout();

            // The web view grid and the HTML stack both show QuestionName. VisibleWebView and
            // VisibleHtml choose which one appears.
            Grid webViewGrid = new Grid();
            webViewGrid.SetBinding(VisualElement.IsVisibleProperty, "VisibleWebView");

            MyWebView questionWebView = new MyWebView
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(5),
                HeightRequest = 280,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // The text passes through the HtmlSourceConverter resource before it reaches the web
            // view's Source property.
            questionWebView.SetBinding(WebView.SourceProperty, new Binding("QuestionName", converter: (IValueConverter)FindResource("HtmlSourceConverter")));
            webViewGrid.Children.Add(questionWebView);

            Image fullScreenImage = new Image
            {
                Source = "fullscreen.png",
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            fullScreenImage.SetValue(IconTintColorEffect.TintColorProperty, Color.Black);
            // Tapping the icon runs ItemsTapped with this question's binding context as parameter.
            fullScreenImage.GestureRecognizers.Add(CreateTapGesture("ItemsTapped"));
            // Both children go into cell 0,0 of the grid, so the icon sits over the web view's
            // bottom-right corner.
            webViewGrid.Children.Add(fullScreenImage);
            questionStack.Children.Add(webViewGrid);

            StackLayout htmlStack = new StackLayout();
            htmlStack.SetBinding(VisualElement.IsVisibleProperty, "VisibleHtml");
            // The negative left padding pulls the HTML text 20 units to the left.
            HtmlLabel questionLabel = new HtmlLabel
            {
                Padding = new Thickness(-20, 0, 0, 0),
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular"),
                FontSize = 15,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            questionLabel.SetBinding(Label.TextProperty, "QuestionName");
            htmlStack.Children.Add(questionLabel);
            questionStack.Children.Add(htmlStack);
            root.Children.Add(questionStack);

            // Answers
            StackLayout answersStack = new StackLayout();
            // The padding and border thickness differ by answer: answer1 gets 6 and 2, answer2
            // gets 5 and 2, and answer3 and answer4 get 5 and 3.
            answersStack.Children.Add(CreateAnswer(nameScope, "answer1", "Choice1Color", "QuestionChoiceName1", 6, 2));
            answersStack.Children.Add(CreateAnswer(nameScope, "answer2", "Choice2Color", "QuestionChoiceName2", 5, 2));
            answersStack.Children.Add(CreateAnswer(nameScope, "answer3", "Choice3Color", "QuestionChoiceName3", 5, 3));
            answersStack.Children.Add(CreateAnswer(nameScope, "answer4", "Choice4Color", "QuestionChoiceName4", 5, 3));

            // Explanation link
            StackLayout commentRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            // The row's visibility comes from QuestionCommentDetail through the
            // NullToBoolConverter resource. A tap anywhere in the row runs CommentItemsTapped.
            commentRow.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuestionCommentDetail", converter: (IValueConverter)FindResource("NullToBoolConverter")));
            commentRow.GestureRecognizers.Add(CreateTapGesture("CommentItemsTapped"));

            Label commentLabel = new Label
            {
                FontAttributes = FontAttributes.None,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "للشرح التوضيحى للسؤال >>>>",
                TextColor = (Color)FindResource("BottonColor"),
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            commentRow.Children.Add(commentLabel);

            StackLayout clickHereStack = new StackLayout
            {
                BackgroundColor = (Color)FindResource("BottonColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Label clickHereLabel = new Label
            {
                WidthRequest = 60,
                FontSize = 12,
                Margin = new Thickness(5),
                TextColor = (Color)FindResource("TextColorDark"),
                Text = "  اضغط هنا  ",
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            clickHereStack.Children.Add(clickHereLabel);
            commentRow.Children.Add(clickHereStack);
            // The explanation row goes inside answersStack, after the four answers, not directly
            // into the root.
            answersStack.Children.Add(commentRow);

            root.Children.Add(answersStack);
            return root;
        }

        /// <summary>
        /// Builds one answer card. Its background colour is bound to colorPath and its text to
        /// textPath, so the view model can recolour a choice by changing that property. The card is
        /// registered in nameScope under name and also carries name as its StyleId, then is wrapped
        /// in a Grid.
        /// </summary>
        private Grid CreateAnswer(Xamarin.Forms.Internals.NameScope nameScope, string name, string colorPath, string textPath, double padding, int borderThickness)
        {
            Label answerLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("SystemYellow"),
                FontFamily = (string)FindResource("MaterialFontFamilyRobotoBold"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            answerLabel.SetBinding(Label.TextProperty, textPath);
            // The dynamic LabelMedium style is applied after the inline settings. Style setters do
            // not override values set directly, such as the text colour and font family.
            answerLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelMedium");

            StackLayout answerContent = new StackLayout();
            answerContent.Children.Add(answerLabel);

            PancakeView answerView = new PancakeView
            {
                StyleId = name,
                Padding = new Thickness(padding),
                Margin = new Thickness(5, 0, 5, 0),
                Border = new Border { Color = (Color)FindResource("BottonColor"), Thickness = borderThickness },
                CornerRadius = new CornerRadius(15),
                Content = answerContent
            };
            answerView.SetBinding(VisualElement.BackgroundColorProperty, colorPath);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName(name, answerView);

            Grid answerGrid = new Grid();
            answerGrid.Children.Add(answerView);
            return answerGrid;
        }

        /// <summary>
        /// The command comes from the binding context of the nearest ancestor whose context is a
        /// DetailsExameAnswerViewModel. The "." path makes the parameter the element's own binding
        /// context, meaning the current question.
        /// </summary>
        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            TapGestureRecognizer tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DetailsExameAnswerViewModel))));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tapGesture;
        }

        /// <summary>
        /// Page resources win over application resources with the same key. When neither holds the
        /// key, value is left null, and casts to Color at the call sites then throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }
    }
}
