/*
 * Builds the page in code: a right-to-left grid whose 75-unit top row holds a card with the bound
 * question, right and wrong counts, and whose remaining row holds a connection view, a video
 * button shown when ExamVideo is non-null, and the templated Items list.
 */
using ConnectionChangeFormsSample.Views;
using QuanoTra.Converters;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FExames
{
    public partial class LectureAnswerExamPage : ContentPage
    {
        private Button LoginButton;
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("HtmlSourceConverter", new HtmlSourceConverter());
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetAppThemeColor(BackgroundColorProperty,
                (Color)GetStaticResource("WindowBackgroundColor"),
                (Color)GetStaticResource("WindowBackgroundColorDark"));

            var titleLabel = new Label
            {
                Text = "امتحان على المحاضرة",
                FontFamily = (string)GetStaticResource("MaterialFontFamilyRobotoBold"),
                FontSize = 18,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            NavigationPage.SetTitleView(this, titleLabel);

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                FlowDirection = FlowDirection.RightToLeft
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var summaryCard = new PancakeView
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 70,
                Padding = new Thickness(6),
                Margin = new Thickness(5, 0, 5, 0),
                Border = new Border
                {
                    Color = (Color)GetStaticResource("SystemRedDark"),
                    Thickness = 2
                },
                CornerRadius = new CornerRadius(8)
            };
            Grid.SetRow(summaryCard, 0);
            summaryCard.SetDynamicResource(BackgroundColorProperty, "BottonColor");

            var summaryStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 90
            };

            var questionCountStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            questionCountStack.Children.Add(CreateCaptionLabel("اجمالى الاسئلة"));
            var questionCountLabel = CreateValueLabel();
            questionCountLabel.TextColor = Color.White;
            questionCountLabel.SetBinding(Label.TextProperty, new Binding("QustionCount"));
            questionCountStack.Children.Add(questionCountLabel);
            summaryStack.Children.Add(questionCountStack);

            var rightAnswerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            rightAnswerStack.Children.Add(CreateCaptionLabel("اجابات صحيحة"));
            var rightAnswerLabel = CreateValueLabel();
            rightAnswerLabel.TextColor = (Color)GetStaticResource("SystemGreenDark");
            rightAnswerLabel.SetBinding(Label.TextProperty, new Binding("AnswerRight"));
            rightAnswerStack.Children.Add(rightAnswerLabel);
            summaryStack.Children.Add(rightAnswerStack);

            var wrongAnswerStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            wrongAnswerStack.Children.Add(CreateCaptionLabel("اجابات خطأ"));
            var wrongAnswerLabel = CreateValueLabel();
            wrongAnswerLabel.TextColor = Color.Red;
            wrongAnswerLabel.SetBinding(Label.TextProperty, new Binding("wronganswer"));
            wrongAnswerStack.Children.Add(wrongAnswerLabel);
            summaryStack.Children.Add(wrongAnswerStack);

            summaryCard.Content = summaryStack;
            grid.Children.Add(summaryCard);

            var contentStack = new StackLayout
            {
                Margin = new Thickness(15, 0, 15, 0)
            };
            Grid.SetRow(contentStack, 1);
            contentStack.Children.Add(new ConnectionViewWithAnimation());

            var videoStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 50
            };
            videoStack.SetBinding(IsVisibleProperty,
                new Binding("ExamVideo", converter: (IValueConverter)GetStaticResource("NullToBoolConverter")));

            LoginButton = new Button
            {
                StyleId = "LoginButton",
                HeightRequest = 50,
                WidthRequest = 150,
                CornerRadius = 10,
                FontSize = 18,
                Margin = new Thickness(5),
                Text = "تشغيل فيديو شرح الامتحان",
                FontFamily = (string)GetStaticResource("MaterialFontFamilyRobotoRegular"),
                Style = (Style)GetStaticResource("ButtonStyle"),
                BorderWidth = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            LoginButton.SetBinding(Button.CommandProperty, new Binding("ExamVideoCommand"));
            videoStack.Children.Add(LoginButton);
            contentStack.Children.Add(videoStack);

            ItemsListView = new CollectionView
            {
                StyleId = "ItemsListView",
                SelectionMode = SelectionMode.None
            };
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items"));
            ItemsListView.ItemTemplate = new DataTemplate(CreateQuestionView);
            contentStack.Children.Add(ItemsListView);

            grid.Children.Add(contentStack);
            Content = grid;
        }

        private Label CreateCaptionLabel(string text)
        {
            var label = new Label
            {
                Text = text,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (string)GetStaticResource("MaterialFontFamilyRobotoBold")
            };
            // Bound dynamically, so the caption colour follows later changes to the resource.
            label.SetDynamicResource(Label.TextColorProperty, "TextColorDark");
            return label;
        }

        private static Label CreateValueLabel()
        {
            return new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
        }

        /// <summary>
        /// The page's own resources are checked first; otherwise the key is read from the
        /// application dictionary through its indexer.
        /// </summary>
        private object GetStaticResource(string key)
        {
            return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
        }
    }
}
