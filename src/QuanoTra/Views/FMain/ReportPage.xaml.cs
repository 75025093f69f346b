/*
 * Builds a page that shows a student's report for one stage in three lists, named for lectures,
 * exams and notebooks. The constructor creates a ReportViewModel from the two IDs as the page's
 * binding context, then gives each list an item template. The lecture list's template is built in
 * code by ReportItemTemplate. That template reads a font and colours from the application
 * resources, assembles a card of labels and spans, and binds each value span to a property of the
 * row's item. The items shown in LectureListView must therefore expose those property names.
 */
using System;
using MyCoffeeApp;
using MvvmHelpers.Commands;
using QuanoTra.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    public partial class ReportPage : ContentPage
    {
        /// <summary>
        /// Both IDs are passed unchanged to ReportViewModel; the page does no checking of its own.
        /// </summary>
        public ReportPage(int StudentID, int StageID)
        {
            // InitializeComponent must run first because it creates the named list views from
            // XAML, and the template assignments below would hit null fields without it.
            InitializeComponent();
            // Page-level bindings resolve against this view model, while each templated row gets
            // its own list item as binding context.
            BindingContext = new ReportViewModel(StudentID, StageID);
            // DataTemplate(Func<object>) calls the delegate every time a row view is needed, so
            // each row gets a fresh tree; ReportItemTemplate holds no fields, so one instance
            // serves all rows.
            LectureListView.ItemTemplate = new DataTemplate(new ReportItemTemplate().LoadDataTemplate);
            // The exam list uses the page's own LoadExamResultTemplate method as its factory,
            // called per row in the same way.
            ExamListView.ItemTemplate = new DataTemplate(LoadExamResultTemplate);
            // The notebook list takes its rows from a NoteBookPaymentTemplate instance, again one
            // call per row.
            NoteBookListView.ItemTemplate = new DataTemplate(new NoteBookPaymentTemplate().LoadDataTemplate);
        }

        /// <summary>
        /// Private to ReportPage, so only this page can create it; it builds the lecture rows.
        /// </summary>
        private sealed class ReportItemTemplate
        {
            /// <summary>
            /// Returns a new StackLayout on each call and caches nothing, so the resources are read
            /// again for every row created.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The resource indexer throws if a key is absent, and the casts throw if a value
                // has another type, so these four entries must exist with these types. They are
                // read once here and do not follow later resource changes, unlike the
                // SetDynamicResource calls below.
                string fontFamily = (string)Application.Current.Resources["MaterialFontFamilyRobotoRegular"];
                Color textColor = (Color)Application.Current.Resources["TextColor"];
                Color textColorDark = (Color)Application.Current.Resources["TextColorDark"];
                Color bottonColor = (Color)Application.Current.Resources["BottonColor"];

                // Local helper that captures fontFamily and textColorDark to make a size-18
                // caption span with fixed text.
                Span CreateTitleSpan(string text)
                {
                    var span = new Span
                    {
                        FontFamily = fontFamily,
                        FontSize = 18,
                        Text = text
                    };
                    // Passing textColorDark for both the light and the dark argument gives titles
                    // that colour in either theme.
                    span.SetAppThemeColor(Span.TextColorProperty, textColorDark, textColorDark);
                    return span;
                }

                // Makes a size-18 span whose text the caller sets, either by binding or as a
                // literal.
                Span CreateValueSpan(string colorKey)
                {
                    var span = new Span
                    {
                        FontFamily = fontFamily,
                        FontSize = 18
                    };
                    // A dynamic resource key, unlike a captured colour, updates the span if that
                    // resource entry is replaced later.
                    span.SetDynamicResource(Span.TextColorProperty, colorKey);
                    return span;
                }

                var lectureDayTitle = new Span
                {
                    FontFamily = fontFamily,
                    FontSize = 15,
                    Text = "محاضرة يوم / "
                };
                // Unlike the title spans, this caption switches between textColor in the light
                // theme and textColorDark in the dark theme.
                lectureDayTitle.SetAppThemeColor(Span.TextColorProperty, textColor, textColorDark);

                var lectureDayValue = new Span
                {
                    FontFamily = fontFamily,
                    FontSize = 15
                };
                // The path is relative to the row's item. If the item lacks this property, the
                // binding fails without an exception and the span stays empty.
                lectureDayValue.SetBinding(Span.TextProperty, "FatherStudentComingDateuser");
                lectureDayValue.SetDynamicResource(Span.TextColorProperty, "TextColor");

                // This label's colour is the captured textColor and is not theme-aware.
                var comingTypeLabel = new Label
                {
                    TextColor = textColor,
                    FontFamily = fontFamily,
                    FontSize = 18
                };
                comingTypeLabel.SetBinding(Label.TextProperty, "FatherStudentComingType");

                var comingTypeFrame = new Frame
                {
                    CornerRadius = 5,
                    BorderColor = bottonColor,
                    Content = new StackLayout
                    {
                        BackgroundColor = Color.Transparent,
                        Children = { comingTypeLabel }
                    }
                };
                // The badge's fill comes from the item's ComingTypecolor, so each row can colour
                // it differently; the bound value must be usable as a Color.
                comingTypeFrame.SetBinding(VisualElement.BackgroundColorProperty, "ComingTypecolor");

                var comingTimeValue = CreateValueSpan("BottonColor");
                comingTimeValue.SetBinding(Span.TextProperty, "FatherStudentComingTimeuser");

                var comingNoteValue = CreateValueSpan("BottonColor");
                comingNoteValue.SetBinding(Span.TextProperty, "FatherStudentComingNote");

                // The mark uses SystemGreen while the total uses BottonColor. With markSeparator
                // between them, the label reads "8 / 10" when the item holds 8 and 10.
                var markValue = CreateValueSpan("SystemGreen");
                markValue.SetBinding(Span.TextProperty, "FatherStudentComingMark");

                var markSeparator = CreateValueSpan("BottonColor");
                // The separator is literal text, not bound, so it still shows when both mark
                // values are empty.
                markSeparator.Text = " / ";

                var totalMarkValue = CreateValueSpan("BottonColor");
                totalMarkValue.SetBinding(Span.TextProperty, "FatherStudentComingTotalMark");

                var markNoteValue = CreateValueSpan("BottonColor");
                markNoteValue.SetBinding(Span.TextProperty, "FatherStudentComingMarkNote");

                // The root holds a header row with the lecture-day frame beside the coming-type
                // badge. Below it is a bordered card with the logo on one side and four
                // caption-and-value labels on the other.
                return new StackLayout
                {
                    Padding = new Thickness(10),

                    Margin = 5,

                    Children =
                    {
                        new StackLayout
                        {
                            // Horizontal orientation places the date frame and the badge side by
                            // side.
                            Orientation = StackOrientation.Horizontal,

                            Children =
                            {
                                new Frame
                                {
                                    // The date frame uses the captured bottonColor for both fill
                                    // and border, so it shows as a solid block.
                                    CornerRadius = 5,

                                    BackgroundColor = bottonColor,

                                    BorderColor = bottonColor,

                                    Content = new StackLayout
                                    {
                                        Children =
                                        {
                                            new Label
                                            {
                                                HorizontalOptions = LayoutOptions.Start,

                                                FormattedText = new FormattedString
                                                {
                                                    Spans = { lectureDayTitle, lectureDayValue }
                                                }
                                            }
                                        }
                                    }
                                },

                                comingTypeFrame
                            }
                        },

                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,

                            HorizontalOptions = LayoutOptions.FillAndExpand,

                            Children =
                            {
                                new Frame
                                {
                                    // The details card has only a border and no fill, with a
                                    // larger corner radius than the header frames.
                                    CornerRadius = 10,

                                    BorderColor = bottonColor,

                                    Content = new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,

                                        Children =
                                        {
                                            new StackLayout
                                            {
                                                Children =
                                                {
                                                    new Image
                                                    {
                                                        // The string converts implicitly to a file image
                                                        // source, so Logo.png must be available to each
                                                        // platform's resource lookup; it is requested at 40
                                                        // by 40.
                                                        Source = "Logo.png",
                                                        HeightRequest = 40,
                                                        WidthRequest = 40
                                                    }
                                                }
                                            },

                                            new StackLayout
                                            {
                                                Children =
                                                {
                                                    new StackLayout
                                                    {
                                                        // Each label joins one title span with its value
                                                        // spans, shown in the order they appear in Spans.
                                                        Children =
                                                        {
                                                            new Label
                                                            {
                                                                // Start alignment keeps each caption line against
                                                                // the leading edge rather than centred within the
                                                                // card.
                                                                HorizontalOptions = LayoutOptions.Start,

                                                                FormattedText = new FormattedString
                                                                {
                                                                    Spans = { CreateTitleSpan("وقت الحضور / "), comingTimeValue }
                                                                }
                                                            },

                                                            new Label
                                                            {
                                                                HorizontalOptions = LayoutOptions.Start,

                                                                FormattedText = new FormattedString
                                                                {
                                                                    Spans = { CreateTitleSpan("ملاحظات / "), comingNoteValue }
                                                                }
                                                            },

                                                            new Label
                                                            {
                                                                HorizontalOptions = LayoutOptions.Start,

                                                                FormattedText = new FormattedString
                                                                {
                                                                    Spans = { CreateTitleSpan("امتحان المحاضرة / "), markValue, markSeparator, totalMarkValue }
                                                                }
                                                            },

                                                            new Label
                                                            {
                                                                HorizontalOptions = LayoutOptions.Start,

                                                                FormattedText = new FormattedString
                                                                {
                                                                    Spans = { CreateTitleSpan(" ملاحظات الامتحان / "), markNoteValue }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
            }
        }
    }
}
