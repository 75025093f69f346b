/*
 * Builds a student report screen for a chosen subject and month: lecture attendance and marks,
 * exam results, notebook and monthly payments, and question-bank figures, each shown as pie charts
 * and bindable text. The constructor fills a fixed twelve-month list and starts LoadSubject.
 * LoadSubject fetches the subject list, selects the first subject and then calls LoadReport.
 * LoadReport runs again whenever BtnSearch is executed. LoadReport reads the current month id,
 * subject id, student id and stage id, refills the three collections, rebuilds every PlotModel and
 * recomputes the overall percentage. Every property setter skips notification when the value is
 * unchanged, so the view is only told about real changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows.Input;
using OxyPlot.Xamarin.Forms;
using OxyPlot;
using MyCoffeeApp.Models;
using Xamarin.Forms;
using Newtonsoft.Json;
using MyCoffeeApp.ViewModels;
using Rg.Plugins.Popup.Services;
using MyCoffeeApp.Services;
using OxyPlot.Series;
using QuanoTra.Models;

namespace QuanoTra.ViewModel
{
    /// <summary>
    /// View model behind the report page; all of its data comes from ApiService, and all user
    /// feedback (loading and error) is shown through PopupNavigation popups.
    /// </summary>
    public class ReportViewModel : BaseViewModel
    {
        /// <summary>
        /// Overall score on a 0–100 scale, computed at the end of LoadReport; it has no setter, so
        /// LoadReport raises ProgressPercent by hand after writing it.
        /// </summary>
        private double _progressPercent;
        /// <summary>
        /// Backing value for Progress; LoadReport does not write it.
        /// </summary>
        private double progress;
        /// <summary>
        /// Holds the rounded percentage text shown to the user, such as "72  %".
        /// </summary>
        private string _totalPercent;

        /// <summary>
        /// Each chart has a backing field, a private wrapper property and a public bound property,
        /// and comes in pairs (VideosModel and VideosModel1, ExamModel and ExamModel1, BankModel
        /// and BankModel1), so that two views can show the same figures.
        /// </summary>
        private PlotModel __VideosModel;
        private PlotModel __VideosModel1;
        private PlotModel __ExamVideosModel1;
        private PlotModel __ExamModel;
        private PlotModel __ExamModel1;
        private PlotModel __BankModel;
        private PlotModel __BankModel1;
        private string _totalquestionbank;
        private string _wrongquestionbank;
        private string _markquestionbank;
        private string _notanswerquestionbank;
        private string _monthnamselected;
        private int _monthidselected;
        private int _Subjectidselected;
        private int _Subjectidselectedindex;
        private MonthName _selecteMonth;
        private TblFatherSubject _selecteSubject;
        private int _StudentID;
        private int _StageID;
        private string _PaymentMonth;
        private string _FatherStudentPaymentMonthPrice;
        private string _FatherStudentPaymentMonthDate;
        private bool _IsVisibleSubject;

        /// <summary>
        /// Raises a change only when the new double differs exactly from the stored one; the setter
        /// is private.
        /// </summary>
        public double Progress
        {
            get => progress;
            private set
            {
                if (progress == value)
                {
                    return;
                }
                progress = value;
                OnPropertyChanged(nameof(Progress));
            }
        }
        /// <summary>
        /// Formats _progressPercent with the current culture's default number format, so 72.2222
        /// shows with all its decimals, unlike totalPercent, which is rounded.
        /// </summary>
        public string ProgressPercent
        {
            get => _progressPercent.ToString();

        }
        /// <summary>
        /// Ordinal comparison means only an exact character-for-character change raises a
        /// notification.
        /// </summary>
        public string totalPercent
        {
            get => _totalPercent;
            set
            {
                if (string.Equals(_totalPercent, value, StringComparison.Ordinal))
                {
                    return;
                }
                _totalPercent = value;
                OnPropertyChanged(nameof(totalPercent));
            }
        }

        /// <summary>
        /// The private wrapper raises a notification for the public name VideosModel and for its
        /// own name, so bindings on either name refresh.
        /// </summary>
        private PlotModel _VideosModel
        {
            get => __VideosModel;
            set
            {
                if (object.Equals(__VideosModel, value))
                {
                    return;
                }
                __VideosModel = value;
                OnPropertyChanged(nameof(VideosModel));
                OnPropertyChanged("_VideosModel");
            }
        }
        /// <summary>
        /// The public setter compares through the getter and writes through the private wrapper, so
        /// a real change raises VideosModel twice and _VideosModel once; a repeated value raises
        /// nothing.
        /// </summary>
        public PlotModel VideosModel
        {
            get { return _VideosModel; }
            set
            {
                if (object.Equals(VideosModel, value))
                {
                    return;
                }
                _VideosModel = value;
                OnPropertyChanged(nameof(VideosModel));

            }
        }
        /// <summary>
        /// Same wrapper pattern as _VideosModel, for the second attendance chart.
        /// </summary>
        private PlotModel _VideosModel1
        {
            get => __VideosModel1;
            set
            {
                if (object.Equals(__VideosModel1, value))
                {
                    return;
                }
                __VideosModel1 = value;
                OnPropertyChanged(nameof(VideosModel1));
                OnPropertyChanged("_VideosModel1");
            }
        }
        /// <summary>
        /// Second copy of the attendance pie; LoadReport builds it from the same two counts as
        /// VideosModel.
        /// </summary>
        public PlotModel VideosModel1
        {
            get { return _VideosModel1; }
            set
            {
                if (object.Equals(VideosModel1, value))
                {
                    return;
                }
                _VideosModel1 = value;
                OnPropertyChanged(nameof(VideosModel1));

            }
        }
        /// <summary>
        /// Wrapper for the lecture-marks chart; it notifies ExamVideosModel1 and its own name.
        /// </summary>
        private PlotModel _ExamVideosModel1
        {
            get => __ExamVideosModel1;
            set
            {
                if (object.Equals(__ExamVideosModel1, value))
                {
                    return;
                }
                __ExamVideosModel1 = value;
                OnPropertyChanged(nameof(ExamVideosModel1));
                OnPropertyChanged("_ExamVideosModel1");
            }
        }
        /// <summary>
        /// Holds the lecture-marks pie (earned versus lost lecture marks), not exam figures,
        /// despite the name.
        /// </summary>
        public PlotModel ExamVideosModel1
        {
            get { return _ExamVideosModel1; }
            set
            {
                if (object.Equals(ExamVideosModel1, value))
                {
                    return;
                }
                _ExamVideosModel1 = value;
                OnPropertyChanged(nameof(ExamVideosModel1));

            }
        }
        /// <summary>
        /// Same wrapper pattern, for the first exam chart.
        /// </summary>
        private PlotModel _ExamModel
        {
            get => __ExamModel;
            set
            {
                if (object.Equals(__ExamModel, value))
                {
                    return;
                }
                __ExamModel = value;
                OnPropertyChanged(nameof(ExamModel));
                OnPropertyChanged("_ExamModel");
            }
        }
        /// <summary>
        /// Pie of summed exam marks earned versus marks lost across all exams returned for the
        /// month.
        /// </summary>
        public PlotModel ExamModel
        {
            get { return _ExamModel; }
            set
            {
                if (object.Equals(ExamModel, value))
                {
                    return;
                }
                _ExamModel = value;
                OnPropertyChanged(nameof(ExamModel));

            }
        }
        /// <summary>
        /// Same wrapper pattern, for the second exam chart.
        /// </summary>
        private PlotModel _ExamModel1
        {
            get => __ExamModel1;
            set
            {
                if (object.Equals(__ExamModel1, value))
                {
                    return;
                }
                __ExamModel1 = value;
                OnPropertyChanged(nameof(ExamModel1));
                OnPropertyChanged("_ExamModel1");
            }
        }
        /// <summary>
        /// Second copy of the exam pie, built from the same examMark and examMarkLost totals.
        /// </summary>
        public PlotModel ExamModel1
        {
            get { return _ExamModel1; }
            set
            {
                if (object.Equals(ExamModel1, value))
                {
                    return;
                }
                _ExamModel1 = value;
                OnPropertyChanged(nameof(ExamModel1));

            }
        }
        /// <summary>
        /// Same wrapper pattern, for the first question-bank chart.
        /// </summary>
        private PlotModel _BankModel
        {
            get => __BankModel;
            set
            {
                if (object.Equals(__BankModel, value))
                {
                    return;
                }
                __BankModel = value;
                OnPropertyChanged(nameof(BankModel));
                OnPropertyChanged("_BankModel");
            }
        }
        /// <summary>
        /// Question-bank pie with three slices, filled from the bank values set in LoadReport.
        /// </summary>
        public PlotModel BankModel
        {
            get { return _BankModel; }
            set
            {
                if (object.Equals(BankModel, value))
                {
                    return;
                }
                _BankModel = value;
                OnPropertyChanged(nameof(BankModel));

            }
        }

        /// <summary>
        /// Same wrapper pattern, for the second question-bank chart.
        /// </summary>
        private PlotModel _BankModel1
        {
            get => __BankModel1;
            set
            {
                if (object.Equals(__BankModel1, value))
                {
                    return;
                }
                __BankModel1 = value;
                OnPropertyChanged(nameof(BankModel1));
                OnPropertyChanged("_BankModel1");
            }
        }
        /// <summary>
        /// Second copy of the question-bank pie.
        /// </summary>
        public PlotModel BankModel1
        {
            get { return _BankModel1; }
            set
            {
                if (object.Equals(BankModel1, value))
                {
                    return;
                }
                _BankModel1 = value;
                OnPropertyChanged(nameof(BankModel1));

            }
        }
        /// <summary>
        /// The four question-bank strings combine a fixed label with a number; LoadReport sets all
        /// of them together after it builds the bank charts.
        /// </summary>
        public string totalquestionbank
        {
            get => _totalquestionbank;
            set
            {
                if (string.Equals(_totalquestionbank, value, StringComparison.Ordinal))
                {
                    return;
                }
                _totalquestionbank = value;
                OnPropertyChanged(nameof(totalquestionbank));
            }
        }
        public string wrongquestionbank
        {
            get => _wrongquestionbank;
            set
            {
                if (string.Equals(_wrongquestionbank, value, StringComparison.Ordinal))
                {
                    return;
                }
                _wrongquestionbank = value;
                OnPropertyChanged(nameof(wrongquestionbank));
            }
        }
        public string markquestionbank
        {
            get => _markquestionbank;
            set
            {
                if (string.Equals(_markquestionbank, value, StringComparison.Ordinal))
                {
                    return;
                }
                _markquestionbank = value;
                OnPropertyChanged(nameof(markquestionbank));
            }
        }
        public string notanswerquestionbank
        {
            get => _notanswerquestionbank;
            set
            {
                if (string.Equals(_notanswerquestionbank, value, StringComparison.Ordinal))
                {
                    return;
                }
                _notanswerquestionbank = value;
                OnPropertyChanged(nameof(notanswerquestionbank));
            }
        }
        /// <summary>
        /// Display text of the chosen month, copied from MonthName.Month by OnMonthNameSelected.
        /// </summary>
        public string monthnamselected
        {
            get => _monthnamselected;
            set
            {
                if (string.Equals(_monthnamselected, value, StringComparison.Ordinal))
                {
                    return;
                }
                _monthnamselected = value;
                OnPropertyChanged(nameof(monthnamselected));
            }
        }
        /// <summary>
        /// Month id passed to all three report requests; it stays 0 until a month is chosen and is
        /// otherwise 1–12 from the Month list.
        /// </summary>
        public int monthidselected

        {
            get => _monthidselected;
            set
            {
                if (_monthidselected == value)
                {
                    return;
                }
                _monthidselected = value;
                OnPropertyChanged(nameof(monthidselected));
            }
        }
        /// <summary>
        /// Subject id passed to the report requests; set from the selected
        /// TblFatherSubject.FatherSubjectID.
        /// </summary>
        public int Subjectidselected
        {
            get => _Subjectidselected;
            set
            {
                if (_Subjectidselected == value)
                {
                    return;
                }
                _Subjectidselected = value;
                OnPropertyChanged(nameof(Subjectidselected));
            }
        }
        /// <summary>
        /// Plain int with change notification; nothing in this class writes it.
        /// </summary>
        public int Subjectidselectedindex
        {
            get => _Subjectidselectedindex;
            set
            {
                if (_Subjectidselectedindex == value)
                {
                    return;
                }
                _Subjectidselectedindex = value;
                OnPropertyChanged(nameof(Subjectidselectedindex));
            }
        }
        /// <summary>
        /// The selection handler runs only when the new value differs, so picking the same month
        /// again does not update the ids; choosing a month does not reload the report by itself,
        /// only BtnSearch or LoadSubject does.
        /// </summary>
        public MonthName SelectedMonth
        {
            get => _selecteMonth;
            set
            {
                if (object.Equals(_selecteMonth, value))
                {
                    return;
                }
                SetProperty(ref _selecteMonth, value);
                OnMonthNameSelected(value);
            }
        }
        /// <summary>
        /// Ignores null, which keeps the previous month id and name; otherwise copies the id used
        /// by LoadReport and the label shown to the user.
        /// </summary>
        void OnMonthNameSelected(MonthName item)
        {
            if (item == null)
                return;
            monthidselected = item.MonthID;
            monthnamselected = item.Month;
        }
        /// <summary>
        /// LoadSubject sets this to the first subject. Later picks only change Subjectidselected
        /// until the report is reloaded.
        /// </summary>
        public TblFatherSubject SelectedSubject
        {
            get => _selecteSubject;
            set
            {
                if (object.Equals(_selecteSubject, value))
                {
                    return;
                }
                SetProperty(ref _selecteSubject, value);
                OnSubjectSelected(value);
            }
        }
        /// <summary>
        /// A null item leaves Subjectidselected at its previous value, which is 0 if no subject has
        /// ever been selected.
        /// </summary>
        void OnSubjectSelected(TblFatherSubject item)
        {
            if (item == null)
                return;
            Subjectidselected = item.FatherSubjectID;

        }
        /// <summary>
        /// Student id supplied by the constructor and sent with every report request.
        /// </summary>
        public int GlobalStudentID
        {
            get => _StudentID;
            set
            {
                if (_StudentID == value)
                {
                    return;
                }
                _StudentID = value;
                OnPropertyChanged(nameof(GlobalStudentID));
            }
        }
        /// <summary>
        /// Stage id from the constructor; only the payment request uses it.
        /// </summary>
        public int GlobalStageID
        {
            get => _StageID;
            set
            {
                if (_StageID == value)
                {
                    return;
                }
                _StageID = value;
                OnPropertyChanged(nameof(GlobalStageID));
            }
        }
        /// <summary>
        /// Month-payment status text; LoadReport resets it to the unpaid text before each load,
        /// then overwrites it from the payment rows.
        /// </summary>
        public string PaymentMonth
        {
            get => _PaymentMonth;
            set
            {
                if (string.Equals(_PaymentMonth, value, StringComparison.Ordinal))
                {
                    return;
                }
                _PaymentMonth = value;
                OnPropertyChanged(nameof(PaymentMonth));
            }
        }
        /// <summary>
        /// Month-payment price as text; "0" whenever the month counts as unpaid.
        /// </summary>
        public string FatherStudentPaymentMonthPrice
        {
            get => _FatherStudentPaymentMonthPrice;
            set
            {
                if (string.Equals(_FatherStudentPaymentMonthPrice, value, StringComparison.Ordinal))
                {
                    return;
                }
                _FatherStudentPaymentMonthPrice = value;
                OnPropertyChanged(nameof(FatherStudentPaymentMonthPrice));
            }
        }
        /// <summary>
        /// Month-payment date as text; empty whenever the month counts as unpaid.
        /// </summary>
        public string FatherStudentPaymentMonthDate
        {
            get => _FatherStudentPaymentMonthDate;
            set
            {
                if (string.Equals(_FatherStudentPaymentMonthDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _FatherStudentPaymentMonthDate = value;
                OnPropertyChanged(nameof(FatherStudentPaymentMonthDate));
            }
        }
        /// <summary>
        /// Controls whether the subject picker is shown; it starts false and LoadSubject turns it
        /// on only when more than one subject is returned.
        /// </summary>
        public bool IsVisibleSubject
        {
            get => _IsVisibleSubject;
            set
            {
                if (_IsVisibleSubject == value)
                {
                    return;
                }
                _IsVisibleSubject = value;
                OnPropertyChanged(nameof(IsVisibleSubject));
            }
        }

        private ICommand _BtnSearch;
        /// <summary>
        /// Bound search command; the constructor assigns a Command that runs LoadReport with the
        /// current month and subject selections.
        /// </summary>
        public ICommand BtnSearch
        {
            get => _BtnSearch;

            set
            {
                if (object.Equals(_BtnSearch, value))
                {
                    return;
                }
                _BtnSearch = value;
                OnPropertyChanged(nameof(BtnSearch));
            }
        }
        /// <summary>
        /// The three report collections are created once in the constructor and only cleared and
        /// refilled afterwards, so bindings keep the same instances.
        /// </summary>
        public ObservableCollection<TblFatherStudentComing> StudentLectureView { get; private set; }
        public ObservableCollection<TblFatherStudentStageExamStudent> ExamList { get; private set; }
        public ObservableCollection<TblFatherStudentPaymentNoteBook> StudentPaymentNoteBook { get; private set; }
        /// <summary>
        /// Fixed list of twelve months, with ids 1 to 12 that match calendar order.
        /// </summary>
        public ObservableCollection<MonthName> Month { get; private set; }
        public ObservableCollection<TblFatherSubject> Subject { get; private set; }
        /// <summary>
        /// Order matters: the ids and collections must exist before LoadSubject runs, because
        /// LoadSubject adds to Subject and calls LoadReport, which reads the ids and fills the
        /// other collections.
        /// </summary>
        public ReportViewModel(int StudentID, int StageID)
        {
            GlobalStudentID = StudentID;
            GlobalStageID = StageID;
            IsVisibleSubject = false;
            StudentLectureView = new ObservableCollection<TblFatherStudentComing>();
            StudentPaymentNoteBook = new ObservableCollection<TblFatherStudentPaymentNoteBook>();
            ExamList = new ObservableCollection<TblFatherStudentStageExamStudent>();
            // Each MonthID is the value sent to the API; the Month text is only for display.
            Month = new ObservableCollection<MonthName>
            {
new MonthName{MonthID=1,Month="يناير 1"},
new MonthName{MonthID=2,Month="فبراير 2"},
new MonthName{MonthID=3,Month="3 مارس"},
 new MonthName{MonthID=4,Month="ابريل 4"},
new MonthName{MonthID=5,Month="5 مايو"},
 new MonthName{MonthID=6,Month="6 يونيو"},
new MonthName{MonthID=7,Month="7 يوليو"},
new MonthName{MonthID=8,Month="8 اغسطس"},
 new MonthName{MonthID=9,Month="سبتمبر 9"},
new MonthName{MonthID=10,Month="10 اكتوبر"},
 new MonthName{MonthID=11,Month="نوفمبر 11"},
 new MonthName{MonthID=12,Month="ديسمبر 12"}
            };
            Subject = new ObservableCollection<TblFatherSubject>();
            // Starts the score at 0 so ProgressPercent shows "0" before the first load finishes.
            _progressPercent = 0;

            // A new Command wraps LoadReport, so each execution starts another async void load
            // that the command does not await.
            BtnSearch = new Command(LoadReport);
            // Called without await from the constructor; the subject and report loading finish
            // after construction returns, and their errors surface only as popups.
            LoadSubject();
        }
        //تحميل المواد
        public async void LoadSubject()
        {
            // Any exception, including a failed API call or an int.Parse of a non-numeric Value,
            // goes to the catch below, which shows an error popup with the exception text added to
            // the message.
            try
            {
                // Cleared before the network check, so an offline attempt leaves the subject list
                // empty.
                Subject.Clear();
                if (await BaseViewModel.ChekNetWorkConnection())
                {
                    // Each SubjectlistModel gives a Text and a string Value; Value must parse as
                    // an int, or the whole load stops in the catch.
                    var responsesubject = await ApiService.FatherStudentGetSubject();
                    foreach (SubjectlistModel item in responsesubject.SubjectList)
                    {
                        Subject.Add(new TblFatherSubject
                        {
                            FatherSubjectName = item.Text,
                            FatherSubjectID = int.Parse(item.Value),
                        });

                    }
                    // Selecting the first subject runs OnSubjectSelected, which sets
                    // Subjectidselected before LoadReport reads it; with no subjects, null is
                    // assigned and the id stays unchanged.
                    SelectedSubject = Subject.Count > 0 ? Subject[0] : null;
                    // The picker is shown only when there is a real choice; with exactly one
                    // subject it stays hidden and that subject is used.
                    if (Subject.Count > 1)
                    {
                        IsVisibleSubject = true;
                    }
                    // Runs the first report load with the new subject id and with month id 0
                    // unless a month was picked already.
                    LoadReport();
                }
                else
                {
                    // Removes the top popup first and then shows the connection error popup.
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }


            }
            catch (Exception ex)
            {
                // Same pop-then-push sequence as the offline path, with the exception text
                // appended to the message.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex?.ToString()), true);
            }

        }

        #region
        /// <summary>
        /// Colour given to each lecture row; LoadReport sets it per row, so after a load it holds
        /// the colour of the last row.
        /// </summary>
        private Color _ComingTypecolor;
        public Color ComingTypecolor
        {
            get => _ComingTypecolor;
            set
            {
                if(_ComingTypecolor==value)
                {
                    return;
                }
                SetProperty(ref _ComingTypecolor, value);
            }
        }
        /// <summary>
        /// The main load. It resets state, shows a loading popup, fetches lectures, exams and
        /// payments in turn, fills the payment list, closes the popup, and then builds attendance,
        /// marks, exam and bank charts and the overall percentage. It is async void, so callers
        /// cannot await it, and a second call can overlap a first one still running.
        /// </summary>
        public async void LoadReport()
        {
            try
            {
                if (await BaseViewModel.ChekNetWorkConnection())
                {
                    // Clearing first means a failed request leaves the lists empty instead of
                    // showing the previous month's rows.
                    StudentLectureView.Clear();
                    StudentPaymentNoteBook.Clear();
                    ExamList.Clear();
                    // Defaults to the unpaid state so that an empty payment response still shows a
                    // definite status.
                    FatherStudentPaymentMonthDate = "";
                    FatherStudentPaymentMonthPrice = "0";
                    PaymentMonth = "لم يتم دفع الشهر";
                    // This popup stays open until the PopAsync after the payment loop; on an
                    // exception, the catch's PopAsync removes it.
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage(), true);
                    // The requests run one after another, using the month, subject and student ids
                    // current at this point. monthidselected stays 0 until a month has been picked.
                    List<TblFatherStudentComing> response = await ApiService.FatherStudentGetComing(monthidselected, Subjectidselected, GlobalStudentID);
                    // Exam rows use the same month, subject and student filter as the lecture
                    // request.
                    List<TblFatherStudentStageExamStudent> responseexam = await ApiService.FatherStudentExamGet(monthidselected, Subjectidselected, GlobalStudentID);
                    // Only the payment request also takes the stage id.
                    List<TblFatherStudentPaymentNoteBook> responsePayment = await ApiService.FatherStudentPaymentNoteBookGet(monthidselected, Subjectidselected, GlobalStudentID, GlobalStageID);
                    // Each payment row overwrites the three month-payment properties, so the last
                    // row in the response decides the displayed month status, while every row adds
                    // one notebook entry.
                    foreach (var item in responsePayment)
                    {
                        // Any PaymentMonth text other than the exact paid value, including null,
                        // counts as unpaid and resets the date and price.
                        if (item.PaymentMonth != "تم دفع الشهر")
                        {
                            FatherStudentPaymentMonthDate = "";
                            FatherStudentPaymentMonthPrice = "0";
                            PaymentMonth = "لم يتم دفع الشهر";
                        }
                        else
                        {
                            FatherStudentPaymentMonthDate = item.FatherStudentPaymentMonthDate.ToString();
                            FatherStudentPaymentMonthPrice = item.FatherStudentPaymentMonthPrice.ToString();
                            PaymentMonth = item.PaymentMonth;
                        }



                        // Notebook status is judged per row by exact text match; unpaid rows get
                        // an empty date and a fixed unpaid label, and paid rows copy the date as
                        // text.
                        if (item.PaymentNotebook != "تم دفع المذكرة")
                        {
                            StudentPaymentNoteBook.Add(new TblFatherStudentPaymentNoteBook
                            {
                                FatherStudentPaymentNoteBookDateuser = "",
                                FatherStudentPaymentNoteBookNote = item.FatherStudentPaymentNoteBookNote,
                                FatherStudentPaymentNoteBookPrice = item.FatherStudentPaymentNoteBookPrice,
                                FatherStudentStageNoteBookName = item.FatherStudentStageNoteBookName,
                                FatherStudentStageNoteBookPrice = item.FatherStudentStageNoteBookPrice,
                                PaymentNotebook = "    لم يتم الدفع"

                            });
                        }
                        else
                        {
                            StudentPaymentNoteBook.Add(new TblFatherStudentPaymentNoteBook
                            {
                                FatherStudentPaymentNoteBookDateuser = item.FatherStudentPaymentNoteBookDate.ToString(),
                                FatherStudentPaymentNoteBookNote = item.FatherStudentPaymentNoteBookNote,
                                FatherStudentPaymentNoteBookPrice = item.FatherStudentPaymentNoteBookPrice,
                                FatherStudentStageNoteBookName = item.FatherStudentStageNoteBookName,
                                FatherStudentStageNoteBookPrice = item.FatherStudentStageNoteBookPrice,
                                PaymentNotebook = "  تم الدفع"
                            });
                        }
                    }

                    // The loading popup closes here, before the charts are built, so chart
                    // building runs with no popup shown.
                    await PopupNavigation.Instance.PopAsync(true);
                    #region
                    // Attendance counts, summed lecture marks and the last attended date are built
                    // up over the lecture rows; the counts also feed the overall percentage.
                    int totalComingCount = 0;
                    int totalNotComingCount = 0;
                    double lectureMark = 0;
                    double lectureMarkLost = 0;
                    string Lastdate = "";

                    // One pass classifies each lecture, adds its marks and adds a display row in
                    // response order.
                    foreach (var item in response)
                    {
                        //تحميل المحاضرات 
                        if (item.FatherStudentComingType == "غياب")
                        {
                            // Only the exact absence type text counts as absent; any other type,
                            // including null, counts as attended and updates Lastdate.
                            totalNotComingCount = totalNotComingCount + 1;
                            ComingTypecolor= Color.Red;
                        }
                        else
                        {
                            totalComingCount = totalComingCount + 1;
                            ComingTypecolor = Color.Green;
                            // Lastdate changes only on attended rows, so an absent row shows the
                            // date of the most recent earlier attended row, or an empty string if
                            // none came before it.
                            Lastdate = item.FatherStudentComingTime.ToShortDateString();
                        }
                        // The mark is converted to text and parsed back with the current culture
                        // on both sides, then added to the earned total.
                        lectureMark = lectureMark + double.Parse(item.FatherStudentComingMark.ToString());
                        // This adds the marks lost per lecture (total minus earned), so the two
                        // slices of the lecture-marks chart add up to the summed total marks. A
                        // lecture marked 7 of 10 adds 7 to lectureMark and 3 here.
                        lectureMarkLost = lectureMarkLost + (double.Parse(item.FatherStudentComingTotalMark.ToString()) - double.Parse(item.FatherStudentComingMark.ToString()));
                        // Copies the row with two text date fields added;
                        // FatherStudentComingDateuser comes from
                        // FatherStudentGroupComingCountDate, and the row stores the colour chosen
                        // for it above.
                        StudentLectureView.Add(new TblFatherStudentComing
                        {
                            FatherStudentComingDateuser = item.FatherStudentGroupComingCountDate.ToShortDateString(),
                            FatherStudentComingHomeWork = item.FatherStudentComingHomeWork,
                            FatherStudentComingHomeWorkNote = item.FatherStudentComingHomeWorkNote,
                            FatherStudentComingMark = item.FatherStudentComingMark,
                            FatherStudentComingID = item.FatherStudentComingID,
                            FatherStudentComingMarkNote = item.FatherStudentComingMarkNote,
                            FatherStudentComingNote = item.FatherStudentComingNote,
                            FatherStudentComingTimeuser = Lastdate,
                            FatherStudentComingTotalMark = item.FatherStudentComingTotalMark,
                            FatherStudentComingType = item.FatherStudentComingType,
                            ComingTypecolor= ComingTypecolor



                        });
                    }

                    // Setting both attendance charts to null before assigning new models makes the
                    // view drop the old plots, even if a new model would compare equal.
                    VideosModel = null;
                    VideosModel1 = null;

                    // Two-slice attendance pie. With 3 attended and 1 absent lectures, the slices
                    // are 3 and 1, about 75% and 25% of the circle.
                    var plotComingModel1 = new PlotModel { Title = "" };
                    var pieComingSeries1 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    pieComingSeries1.Slices.Add(new PieSlice("حضور", totalComingCount)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),


                    });
                    pieComingSeries1.Slices.Add(new PieSlice("غياب", totalNotComingCount)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#3498db"),

                    });

                    plotComingModel1.Series.Add(pieComingSeries1);
                    VideosModel = plotComingModel1;
                    // Separate PlotModel and PieSeries objects for the second chart, so the two
                    // views do not share one series.
                    var plotComingModel2 = new PlotModel { Title = "" };
                    var pieComingSeries2 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    pieComingSeries2.Slices.Add(new PieSlice("حضور", totalComingCount)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),


                    });
                    pieComingSeries2.Slices.Add(new PieSlice("غياب", totalNotComingCount)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#3498db"),

                    });
                    plotComingModel2.Series.Add(pieComingSeries2);
                    VideosModel1 = plotComingModel2;
                    // Lecture-marks pie. With marks 7 of 10 and 9 of 10, the slices are 16 earned
                    // and 4 lost.
                    var plotMarkModel = new PlotModel { Title = "" };
                    var pieMarkSeries = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    pieMarkSeries.Slices.Add(new PieSlice("صح", lectureMark)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),


                    });
                    pieMarkSeries.Slices.Add(new PieSlice("خطأ", lectureMarkLost)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#3498db"),

                    });
                    plotMarkModel.Series.Add(pieMarkSeries);
                    // ExamVideosModel1 is not set to null first, unlike the other charts.
                    ExamVideosModel1 = plotMarkModel;

                    //امتحانات 
                    double examMark = 0;
                    // Marks lost across exams: each exam adds its full mark minus the student's
                    // mark, so earned plus lost equals the summed full marks.
                    double examMarkLost = 0;

                    // Every exam row is added to ExamList unchanged, in response order.
                    foreach (var item in responseexam)
                    {
                        ExamList.Add(item);
                        // Parsed the same way as lecture marks, through ToString and double.Parse
                        // in the current culture.
                        examMark = examMark + double.Parse(item.FatherStudentStageExamStudentMark.ToString());
                        examMarkLost = examMarkLost + (double.Parse(item.FatherStudentStageExamMark.ToString()) - double.Parse(item.FatherStudentStageExamStudentMark.ToString()));
                    }
                    // Both exam charts are nulled before reassignment, like the attendance charts.
                    ExamModel = null;
                    ExamModel1 = null;
                    // Exam pie. With exams scored 8 of 10 and 12 of 20, the slices are 20 earned
                    // and 10 lost.
                    var plotExamModel1 = new PlotModel { Title = "" };
                    var pieExamSeries1 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    pieExamSeries1.Slices.Add(new PieSlice("اجابات صحيه", examMark)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),

                    });
                    pieExamSeries1.Slices.Add(new PieSlice("اجابات خطأ", examMarkLost)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#e74c3c"),

                    });

                    plotExamModel1.Series.Add(pieExamSeries1);
                    ExamModel = plotExamModel1;
                    // Second exam chart built from new objects with the same totals.
                    var plotExamModel2 = new PlotModel { Title = "" };
                    var pieExamSeries2 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    pieExamSeries2.Slices.Add(new PieSlice("اجابات صحيه", examMark)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),

                    });
                    pieExamSeries2.Slices.Add(new PieSlice("اجابات خطأ", examMarkLost)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#e74c3c"),

                    });

                    plotExamModel2.Series.Add(pieExamSeries2);
                    ExamModel1 = plotExamModel2;


                    //بنك الاسئلة
                    BankModel = null;
                    // Bank charts are reset the same way before they are rebuilt.
                    BankModel1 = null;
                    var plotBankModel1 = new PlotModel { Title = "" };
                    var pieBankSeries1 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };
                    // The bank slice values are fixed here rather than read from any response;
                    // bankTotal (4) equals right plus wrong plus remaining (2 + 1 + 1).
                    double bankRight = 2;
                    double bankWrong = 1;
                    double bankRemaining = 1;
                    double bankTotal = 4;
                    // Three slices (right, wrong, remaining) drawn in 2:1:1 proportion, so half
                    // the circle is the first slice.
                    pieBankSeries1.Slices.Add(new PieSlice("صح", bankRight)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),

                    });
                    pieBankSeries1.Slices.Add(new PieSlice("خطأ", bankWrong)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#e74c3c"),

                    });
                    pieBankSeries1.Slices.Add(new PieSlice("متبقية", bankRemaining)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#6a3297"),

                    });

                    plotBankModel1.Series.Add(pieBankSeries1);
                    BankModel = plotBankModel1;

                    // Second bank chart built from new series objects with the same three values.
                    var plotBankModel2 = new PlotModel { Title = "" };
                    var pieBankSeries2 = new PieSeries
                    {
                        AngleSpan = 360,
                        TickHorizontalLength = 20.0,
                        TickRadialLength = 2,
                    };

                    pieBankSeries2.Slices.Add(new PieSlice("صح", bankRight)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#2ecc71"),

                    });
                    pieBankSeries2.Slices.Add(new PieSlice("خطأ", bankWrong)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#e74c3c"),

                    });
                    pieBankSeries2.Slices.Add(new PieSlice("متبقية", bankRemaining)
                    {
                        IsExploded = false,
                        Fill = OxyColor.Parse("#6a3297"),

                    });

                    plotBankModel2.Series.Add(pieBankSeries2);
                    BankModel1 = plotBankModel2;

                    // Each label joins fixed text with the number, so the totals read "… 4", "…
                    // 2", "… 1" and "… 1".
                    totalquestionbank = "اجمالى الاسئلة  " + bankTotal;
                    markquestionbank = "اجابات صحيحه  " + bankRight;
                    wrongquestionbank = "اجابات خطأ  " + bankWrong;
                    notanswerquestionbank = "اسئلة متبقية  " + bankRemaining;

                    // Earned points: one per attended lecture, plus exam marks earned, plus the
                    // correct bank answers. Lecture marks are not part of the score.
                    double earned = totalComingCount + examMark + bankRight;
                    // Possible points: all lectures, plus exam full marks (earned plus lost), plus
                    // the bank total. For 3 attended, 1 absent, exams 8 of 10 and bank 2 of 4:
                    // earned 13, possible 18.
                    double possible = totalComingCount + totalNotComingCount + (examMark + examMarkLost) + bankTotal;
                    // Continuing the example: 13 / 18 × 100 ≈ 72.22, kept unrounded for
                    // ProgressPercent.
                    _progressPercent = (earned / possible) * 100;
                    OnPropertyChanged(nameof(ProgressPercent));
                    // The "0" format rounds to a whole number, so 72.22 shows as "72  %" and 66.67
                    // as "67  %".
                    totalPercent = ((earned / possible) * 100).ToString("0")+"  %";
                    #endregion
                }
                else
                {
                    // Offline path for a report load: the top popup is removed before the
                    // connection error is shown.
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }
            }
            catch (Exception ex)
            {
                // Any exception during the load, including a parse failure or a failed request,
                // ends here. Any collections and charts already refilled keep their new content,
                // and the rest keep whatever they held before.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex?.ToString()), true);
            }

        }
        #endregion
    }

}
