/*
 * Chooses the first page from whether a saved user id exists, shows it inside a NavigationPage,
 * and builds the app-wide resource dictionary in code: colors, converters, platform fonts and
 * styles. Setters that depend on the theme take their value from ThemeValue, which turns a light
 * and dark pair into a binding. InitializeComponent runs first so pages created afterwards can
 * resolve the keys it adds.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using MyCoffeeApp.Views;
using MyCoffeeApp.Views.Login;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using xamarinchatsr.Converters;

namespace MyCoffeeApp
{
    public partial class App : Application
    {
        static public String UserPhn { set; get; }
        public App()
        {
            InitializeComponent();

            // No saved user starts the onboarding; a saved one goes straight to the main page.
            curintmainpage = string.IsNullOrEmpty(Preferences.Get("userId", string.Empty)) ? new OnboardingPage() : new MainPage();
            Startpage();
        }

        /// <summary>
        /// Shows curintmainpage as the root of a NavigationPage, through which every page pushes.
        /// </summary>
        public void Startpage()
        {
            MainPage = new NavigationPage(curintmainpage);
        }

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            resources.Add("Primary", Color.FromHex("#000000"));
            resources.Add("TextColor", Color.White);
            resources.Add("TextColorDark", Color.FromHex("#F7D141"));
            resources.Add("WindowBackgroundColor", Color.White);
            resources.Add("WindowBackgroundColorDark", Color.White);
            resources.Add("CardBackground", Color.White);
            resources.Add("CardBackgroundDark", Color.FromHex("#1C1C1E"));
            resources.Add("BottonColor", Color.FromHex("#000000"));
            resources.Add("BottonTextColor", Color.FromHex("#F2F2F2"));
            resources.Add("LableTextColorDark", Color.FromHex("#F2F2F2"));
            resources.Add("LableTextColorLight", Color.FromHex("#0D0D0D"));
            resources.Add("SystemBlue", Color.FromHex("#F7D141"));
            resources.Add("SystemGreen", Color.FromHex("#34C759"));
            resources.Add("SystemIndigo", Color.FromHex("#F7D141"));
            resources.Add("SystemOrange", Color.FromHex("#FF9500"));
            resources.Add("SystemPink", Color.FromHex("#FF2D55"));
            resources.Add("SystemPurple", Color.FromHex("#F7D141"));
            resources.Add("SystemRed", Color.FromHex("#FF3B30"));
            resources.Add("SystemTeal", Color.FromHex("#5AC8FA"));
            resources.Add("SystemYellow", Color.FromHex("#FFCC00"));
            resources.Add("SystemGray", Color.FromHex("#8E8E93"));
            resources.Add("SystemGray2", Color.FromHex("#AEAEB2"));
            resources.Add("SystemGray3", Color.FromHex("#C7C7CC"));
            resources.Add("SystemGray4", Color.FromHex("#D1D1D6"));
            resources.Add("SystemGray5", Color.FromHex("#E5E5EA"));
            resources.Add("SystemGray6", Color.FromHex("#F2F2F7"));
            resources.Add("SystemBlueDark", Color.FromHex("#000000"));
            resources.Add("SystemGreenDark", Color.FromHex("#30D158"));
            resources.Add("SystemIndigoDark", Color.FromHex("#F7D141"));
            resources.Add("SystemOrangeDark", Color.FromHex("#F7D141"));
            resources.Add("SystemPinkDark", Color.FromHex("#FF375F"));
            resources.Add("SystemPurpleDark", Color.FromHex("#F7D141"));
            resources.Add("SystemRedDark", Color.FromHex("#FF453A"));
            resources.Add("SystemTealDark", Color.FromHex("#64D2FF"));
            resources.Add("SystemYellowDark", Color.FromHex("#FFD60A"));
            resources.Add("SystemGrayDark", Color.FromHex("#8E8E93"));
            resources.Add("SystemGray2Dark", Color.FromHex("#636366"));
            resources.Add("SystemGray3Dark", Color.FromHex("#484848"));
            resources.Add("SystemGray4Dark", Color.FromHex("#3A3A3C"));
            resources.Add("SystemGray5Dark", Color.FromHex("#2C2C2E"));
            resources.Add("SystemGray6Dark", Color.FromHex("#1C1C1E"));
            resources.Add("SenderColor", Color.FromHex("#A3ACB1"));
            resources.Add("ReceiverTextColor", Color.FromHex("#0D0D0D"));
            resources.Add("SenderTextColor", Color.FromHex("#0D0D0D"));

            resources.Add("BoolToPositionMessage", new BoolToPositionMessage());
            resources.Add("BoolToColorMessage", new BoolToColorMessage());
            resources.Add("BoolToColorMessageText", new BoolToColorMessageText());
            resources.Add("NullToBoolConverter", new NullToBoolConverter());
            resources.Add("InverseBoolConverter", new InverseBoolConverter());

            var regularFont = new OnPlatform<string>();
            regularFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "Tajawal 400.ttf" });
            regularFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Tajawal 400.ttf#Tajawal" });
            resources.Add("MaterialFontFamilyRobotoRegular", (string)regularFont);

            var boldFont = new OnPlatform<string>();
            boldFont.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = "Tajawal-Bold 700.ttf" });
            boldFont.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = "Tajawal-Bold 700.ttf#Tajawal" });
            resources.Add("MaterialFontFamilyRobotoBold", (string)boldFont);

            var coffeeListView = new Style(typeof(ListView));
            coffeeListView.Setters.Add(new Setter { Property = ListView.HasUnevenRowsProperty, Value = true });
            coffeeListView.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            coffeeListView.Setters.Add(new Setter { Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None });
            coffeeListView.Setters.Add(new Setter { Property = ListView.RefreshControlColorProperty, Value = resources["SystemBlue"] });
            coffeeListView.Setters.Add(new Setter { Property = ListView.IsPullToRefreshEnabledProperty, Value = true });
            resources.Add("CoffeeListView", coffeeListView);

            var baseRefreshView = new Style(typeof(RefreshView));
            baseRefreshView.Setters.Add(new Setter { Property = RefreshView.RefreshColorProperty, Value = resources["TextColor"] });
            baseRefreshView.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["BottonColor"] });
            resources.Add("BaseRefreshView", baseRefreshView);

            var baseLabel = new Style(typeof(Label));
            baseLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeValue(resources["TextColorDark"], resources["SystemOrange"]) });
            resources.Add("BaseLabel", baseLabel);

            var labelMicro = new Style(typeof(Label)) { BasedOn = baseLabel };
            labelMicro.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            resources.Add("LabelMicro", labelMicro);

            var labelSmall = new Style(typeof(Label)) { BasedOn = baseLabel };
            labelSmall.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            resources.Add("LabelSmall", labelSmall);

            var labelMedium = new Style(typeof(Label));
            labelMedium.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) });
            labelMedium.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeValue(resources["TextColor"], resources["BottonColor"]) });
            resources.Add("LabelMedium", labelMedium);

            var labelLarge = new Style(typeof(Label)) { BasedOn = baseLabel };
            labelLarge.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Large, typeof(Label)) });
            resources.Add("LabelLarge", labelLarge);

            var buttonOutline = new Style(typeof(Button));
            buttonOutline.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue(resources["TextColor"], resources["SystemOrange"]) });
            buttonOutline.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 150d });
            buttonOutline.Setters.Add(new Setter
            {
                Property = VisualElement.HeightRequestProperty,
                Value = Device.RuntimePlatform == Device.iOS ? 30d
                    : Device.RuntimePlatform == Device.Android ? 40d
                    : VisualElement.HeightRequestProperty.DefaultValue
            });
            buttonOutline.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) });
            buttonOutline.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 6 });
            buttonOutline.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            buttonOutline.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            buttonOutline.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = ThemeValue(resources["TextColor"], resources["SystemOrange"]) });
            buttonOutline.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            resources.Add("ButtonOutline", buttonOutline);

            var coffeeCard = new Style(typeof(Frame));
            coffeeCard.Setters.Add(new Setter { Property = Frame.HasShadowProperty, Value = Device.RuntimePlatform != Device.iOS });
            coffeeCard.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 20f });
            coffeeCard.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue(resources["CardBackground"], resources["CardBackgroundDark"]) });
            resources.Add("CoffeeCard", coffeeCard);

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["BottonColor"] });
            buttonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = resources["BottonTextColor"] });
            buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeValue(resources["TextColor"], resources["TextColor"]) });
            resources.Add("ButtonStyle", buttonStyle);

            var entryStyle = new Style(typeof(Entry));
            entryStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 15d });
            entryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = ThemeValue(resources["TextColor"], resources["TextColor"]) });
            entryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = ThemeValue(resources["TextColor"], resources["TextColor"]) });
            entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue(resources["BottonColor"], resources["BottonColor"]) });
            resources.Add("EntryStyle", entryStyle);

            var frameStyle = new Style(typeof(Frame));
            frameStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            frameStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeValue(resources["BottonColor"], resources["BottonColor"]) });
            resources.Add("FrameStyle", frameStyle);

            var errorTextStyle = new Style(typeof(Label));
            errorTextStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Red });
            errorTextStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            resources.Add("ErrorTextStyle", errorTextStyle);

            resources.Add("IconCoffee", "\uF0F4");
        }

        /// <summary>
        /// Runs the AppThemeBinding markup extension outside XAML by giving ProvideValue a minimal
        /// service provider; the returned binding, used as a setter value, follows the system
        /// theme.
        /// </summary>
        static BindingBase ThemeValue(object light, object dark)
        {
            var binding = new AppThemeBindingExtension { Light = light, Dark = dark };
            // The values are already typed, so the target is an object-typed property and nothing
            // is converted.
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { null }, BindableObject.BindingContextProperty));
            return ((IMarkupExtension<BindingBase>)binding).ProvideValue(serviceProvider);
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }

        public static void OpenWhatsApp()
        {

        }
    }
}
