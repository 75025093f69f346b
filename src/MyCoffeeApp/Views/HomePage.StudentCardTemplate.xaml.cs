/*
 * Builds, in code, the visual tree for one student card: a padded outer stack holding a rounded
 * frame whose horizontal row pairs a logo image with a column of labelled fields. LoadDataTemplate
 * creates every element and gets colours, the font family and a converter from FindResource, which
 * searches parentValues before the application's resources. Field text is bound to the card's
 * binding context. A single tap on the frame runs a command found on an ancestor
 * HomePageViewModel. parentValues must be assigned before LoadDataTemplate runs, because
 * FindResource iterates it unconditionally.
 */
using ShoppingCarts.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MyCoffeeApp.Views
{
    public partial class HomePage : ContentPage
    {
        private sealed partial class StudentCardTemplate
        {
            /// <summary>
            /// The elements whose resources are searched before the application's, nearest first.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns the first match in array order, skipping entries that are not VisualElements
            /// or have no Resources dictionary, so an earlier parent's key shadows the same key
            /// further out. Only when no parent holds the key does it read
            /// Application.Current.Resources.
            /// </summary>
            object FindResource(string key)
            {
                // An empty array falls straight through to the application lookup, while a null
                // array throws before any lookup happens.
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Requires Application.Current to be set, since it is dereferenced without a
                // check.
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Each call builds a new, independent element tree. Resources are cast directly, so a
            /// key holding a value of another type throws InvalidCastException while the card is
            /// being built.
            /// </summary>
            internal object LoadDataTemplate()
            {
                StackLayout stackLayout = new StackLayout();
                // Uniform padding of 5 on all four sides.
                stackLayout.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(5.0));
                Frame borderName = new Frame();
                // The corner radius is passed as a float (10f) rather than a double.
                borderName.SetValue(Frame.CornerRadiusProperty, 10f);
                borderName.BorderColor = (Color)FindResource("BottonColor");
                // Thickness(left, top, right, bottom): 10 of horizontal margin on each side and
                // none vertically.
                borderName.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(10, 0, 10, 0));

                TapGestureRecognizer tap = new TapGestureRecognizer();
                tap.SetValue(TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);
                // The command binds to the nearest ancestor whose BindingContext is a
                // HomePageViewModel, not to the card's own item, so the page's command handles
                // taps for every card.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("StudentItemsTapped", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(HomePageViewModel))));
                // The path "." passes the whole bound item as the command parameter, so the
                // handler knows which card was tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                borderName.GestureRecognizers.Add(tap);

                StackLayout stackOrientation = new StackLayout();
                stackOrientation.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                StackLayout stackImage = new StackLayout();
                // Like every FindResource call, this copies the colour once at build time and does
                // not follow later changes to the resource.
                stackImage.BackgroundColor = (Color)FindResource("BottonColor");
                stackImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Fill);
                Image myImage = new Image();
                // The string "Logo.png" is turned into an ImageSource through the same converter
                // XAML uses for attribute text.
                myImage.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("Logo.png"));
                // Together with WidthRequest below, this asks for an 80 by 80 logo.
                myImage.SetValue(VisualElement.HeightRequestProperty, 80.0);
                myImage.SetValue(VisualElement.WidthRequestProperty, 80.0);
                myImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);

                stackImage.Children.Add( myImage);
                stackOrientation.Children.Add( stackImage);

                StackLayout stackLabels = new StackLayout();
                stackLabels.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                stackLabels.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);

                // Each field row is a FormattedString of two spans: fixed prefix text, then the
                // bound value, so one label can style the two parts separately.
                FormattedString FormattedTextStudentName = new FormattedString();
                Span span;


                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                // The same colour is given for light and dark themes, so the prefix colour does
                // not change with the app theme.
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                span.Text = "الطالب / ";
                FormattedTextStudentName.Spans.Add( span);

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                // The path is resolved on the card's binding context. The value span takes its
                // text from the item instead of from a literal.
                span.SetBinding(Span.TextProperty, new Binding("FatherStudentName"));
                // This is the last colour setting on the value span, tying it to the BottonColor
                // key as a dynamic resource so it follows runtime changes to that key, unlike the
                // build-time lookups above.
                span.SetDynamicResource(Span.TextColorProperty, "BottonColor");
                FormattedTextStudentName.Spans.Add( span);

                Label StudentNameLabel = new Label();
                StudentNameLabel.SetValue(Label.FormattedTextProperty, FormattedTextStudentName);
                StudentNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                stackLabels.Children.Add( StudentNameLabel);

                FormattedString FormattedTextClassName = new FormattedString();

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                span.Text = "الصف / ";
                FormattedTextClassName.Spans.Add( span);

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                // The value is bound to FatherStudentStageName.
                span.SetBinding(Span.TextProperty, new Binding("FatherStudentStageName"));
                span.SetDynamicResource(Span.TextColorProperty, "BottonColor");
                FormattedTextClassName.Spans.Add( span);

                Label ClassNameLabel = new Label();
                ClassNameLabel.SetValue(Label.FormattedTextProperty, FormattedTextClassName);
                ClassNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                stackLabels.Children.Add( ClassNameLabel);

                FormattedString FormattedTextGroupeName = new FormattedString();

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                span.Text = "مجموعة / ";
                FormattedTextGroupeName.Spans.Add( span);

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                // The value is bound to FatherStudentGroupName.
                span.SetBinding(Span.TextProperty, new Binding("FatherStudentGroupName"));
                span.SetDynamicResource(Span.TextColorProperty, "BottonColor");
                FormattedTextGroupeName.Spans.Add( span);

                // This row binds FatherStudentGroupName and is always shown.
                Label GroupeNameLabel = new Label();
                GroupeNameLabel.SetValue(Label.FormattedTextProperty, FormattedTextGroupeName);
                GroupeNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                stackLabels.Children.Add(GroupeNameLabel);



                // This second group row repeats the layout of the first but binds
                // FatherStudentGroupName2. Unlike the first row, its visibility is bound as well.
                FormattedString FormattedTextGroupeName2 = new FormattedString();

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                span.Text = "مجموعة / ";
                FormattedTextGroupeName2.Spans.Add( span);

                span = new Span();
                span.FontFamily = (string)FindResource("MaterialFontFamilyRobotoRegular");
                span.SetValue(Span.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                span.SetAppThemeColor(Span.TextColorProperty, (Color)FindResource("TextColorDark"), (Color)FindResource("TextColorDark"));
                span.SetBinding(Span.TextProperty, new Binding("FatherStudentGroupName2"));
                span.SetDynamicResource(Span.TextColorProperty, "BottonColor");
                FormattedTextGroupeName2.Spans.Add( span);

                Label GroupeName2Label = new Label();
                GroupeName2Label.SetValue(Label.FormattedTextProperty, FormattedTextGroupeName2);
                GroupeName2Label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // Visibility depends on the same property as the row's text, passed through the
                // NullToBoolConverter resource. The cast throws if that key holds anything other
                // than an IValueConverter.
                GroupeName2Label.SetBinding(VisualElement.IsVisibleProperty, new Binding("FatherStudentGroupName2", converter: (IValueConverter)FindResource("NullToBoolConverter")));
                stackLabels.Children.Add( GroupeName2Label);


                // The labels are added after the image container, so the logo sits first in the
                // horizontal row and the text column follows it.
                stackOrientation.Children.Add( stackLabels);
                // The row becomes the frame's single child. The tap recognizer added earlier
                // therefore covers the image and every label.
                borderName.Content = stackOrientation;
                stackLayout.Children.Add( borderName);
                

                // The caller receives the outer padded stack, which is the root of the newly built
                // card.
                return stackLayout;

            }
        }

    }
}
