/*
 * Builds the lecture details page in code as a right-to-left scrolling stack. It holds a
 * connection indicator and three bordered sections, each under a styled header. Two collection
 * views bind to "Items" and "LectureFile". An exam row sends its binding context to the
 * LectureExamTapped command of the nearest DetailVediosViewModel ancestor and shows "ResultExam".
 * Colors and fonts come from the application resources, so those keys must exist when
 * InitializeComponent runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using ConnectionChangeFormsSample.Views;
using QuanoTra.ViewModel;

namespace QuanoTra.Views.FVedios
{
    public partial class DetailsVediosPage : ContentPage
    {
        /// <summary>
        /// Only the lecture list is kept in a field; the files list exists only as a local
        /// variable.
        /// </summary>
        private CollectionView ItemsListView;

        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetAppThemeColor(BackgroundColorProperty,
                GetResource<Color>("WindowBackgroundColor"),
                GetResource<Color>("WindowBackgroundColorDark"));

            NavigationPage.SetTitleView(this, new Label
            {
                Text = "بيانات المحاضرة",
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoBold"),
                FontSize = 24,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });

            var content = new StackLayout
            {
                Margin = new Thickness(10, 5, 10, 0),
                FlowDirection = FlowDirection.RightToLeft
            };
            content.SetBinding(IsVisibleProperty, "IsVisible");
            content.Children.Add(new ConnectionViewWithAnimation());

            content.Children.Add(CreateSectionHeader("المحاضرة"));
            ItemsListView = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
                ItemTemplate = new DataTemplate(typeof(DetailsVediosItem)),
                EmptyView = CreateEmptyView()
            };
            ItemsListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");
            var itemsPanel = CreateBorderedPanel(190);
            itemsPanel.Content = ItemsListView;
            content.Children.Add(itemsPanel);

            content.Children.Add(CreateSectionHeader("ملفات المحاضرة"));
            var filesView = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
                ItemTemplate = CreateLectureFileTemplate(),
                EmptyView = CreateEmptyView()
            };
            filesView.SetBinding(ItemsView.ItemsSourceProperty, "LectureFile");
            var filesPanel = CreateBorderedPanel(150);
            filesPanel.Content = filesView;
            content.Children.Add(filesPanel);

            content.Children.Add(CreateSectionHeader("امتحانات المحاضرة"));
            var examRow = new StackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            var examTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            examTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("LectureExamTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DetailVediosViewModel))));
            examTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            examRow.GestureRecognizers.Add(examTap);

            var logoStack = new StackLayout();
            logoStack.Children.Add(new Image
            {
                Source = "Logo.png",
                HeightRequest = 45,
                WidthRequest = 45
            });
            examRow.Children.Add(logoStack);

            var resultStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var resultLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = GetResource<Color>("BottonColor"),
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 15
            };
            resultLabel.SetBinding(Label.TextProperty, "ResultExam");
            resultStack.Children.Add(resultLabel);
            examRow.Children.Add(resultStack);

            var examPanel = CreateBorderedPanel(45);
            examPanel.Content = examRow;
            content.Children.Add(examPanel);

            var grid = new Grid();
            grid.Children.Add(new ScrollView
            {
                HorizontalOptions = LayoutOptions.Fill,
                Content = content
            });
            Content = grid;
        }

        private static T GetResource<T>(string key)
        {
            // A missing key makes the indexer throw, and a value of the wrong type fails the cast.
            // No default is returned.
            return (T)Application.Current.Resources[key];
        }

        private static StackLayout CreateSectionHeader(string text)
        {
            var label = new Label
            {
                Text = text,
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                FontSize = 20,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // A dynamic resource lets the color follow later changes to the resource, while
            // GetResource reads the value once.
            label.SetDynamicResource(Label.TextColorProperty, "TextColorDark");

            var frame = new Frame
            {
                WidthRequest = 180,
                HeightRequest = 35,
                BorderColor = GetResource<Color>("SystemRedDark"),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 10,
                Content = label
            };
            frame.SetDynamicResource(BackgroundColorProperty, "BottonColor");

            var header = new StackLayout();
            header.Children.Add(frame);
            return header;
        }

        /// <summary>
        /// Callers give fixed heights of 190, 150 and 45 for the three sections.
        /// </summary>
        private static PancakeView CreateBorderedPanel(double height)
        {
            return new PancakeView
            {
                Padding = new Thickness(10),
                HeightRequest = height,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                Border = new Border
                {
                    Color = GetResource<Color>("SystemRedDark"),
                    Thickness = 2
                },
                CornerRadius = new CornerRadius(15)
            };
        }

        private static ContentView CreateEmptyView()
        {
            var stack = new StackLayout
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(new Image
            {
                Source = "unnamed.png",
                HeightRequest = 100,
                WidthRequest = 100
            });

            var label = new Label
            {
                Text = "لا يوجد ملفات لعرضها",
                FontSize = 15,
                FontFamily = GetResource<string>("MaterialFontFamilyRobotoRegular"),
                Margin = new Thickness(10)
            };
            // Black in the light theme, dark cyan in the dark theme.
            label.SetAppThemeColor(Label.TextColorProperty, Color.Black, Color.DarkCyan);
            stack.Children.Add(label);

            // Each call builds a new view because a view can have only one parent, and both lists
            // need their own.
            return new ContentView { Content = stack };
        }
	}
}
