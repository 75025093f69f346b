/*
 * Holds one exam answer row together with question data for display, and raises change
 * notifications so bound views refresh. Mapped properties identify the answer, its question, the
 * chosen option and a visibility value. Properties marked NotMapped carry the question text,
 * images, up to six options, the right option and comments, which data-annotation mappers leave
 * out of storage. Every setter except ExamVideo's compares against its backing field first, so
 * assigning the same value raises nothing. Change signalling uses OnPropertyChanged or SetProperty
 * inherited from BaseViewModel.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Xamarin.Forms;
using System.ComponentModel.DataAnnotations;

using MyCoffeeApp.ViewModels;

namespace QuanoTra.Models
{
   /// <summary>
   /// Inheriting BaseViewModel makes the model itself bindable, so instances can be bound to views
   /// without a wrapper.
   /// </summary>
   public  class TblLectureExamAnswer: BaseViewModel
    {
        private int _LectureExamAnswerDetailID;
        /// <summary>
        /// Only this property carries Key, so for data-annotation mappers LectureExamAnswerDetailID
        /// is the row identity.
        /// </summary>
        [Key]
        public int LectureExamAnswerDetailID
        {
            get { return _LectureExamAnswerDetailID; }
            set
            {
                // Skipping equal values keeps bindings from refreshing; for example, setting 5
                // over 5 raises no PropertyChanged. nameof keeps the event name in step if the
                // property is renamed.
                if (_LectureExamAnswerDetailID != value)
                {
                    _LectureExamAnswerDetailID = value;
                    OnPropertyChanged(nameof(LectureExamAnswerDetailID));
                }
            }
        }
        /// <summary>
        /// Mapped integer that links this row to other records by ID; it stays 0 until set.
        /// </summary>
        private int _LectureExamAnswerID;
        public int LectureExamAnswerID
        {
            get { return _LectureExamAnswerID; }
            set
            {
                if (_LectureExamAnswerID != value)
                {
                    _LectureExamAnswerID = value;
                    OnPropertyChanged(nameof(LectureExamAnswerID));
                }
            }
        }
        /// <summary>
        /// The question ID is mapped, but the question's text and options below are not, so they
        /// must be set separately after a row is loaded.
        /// </summary>
        private int _LectureExamQuestionID;
        public int LectureExamQuestionID
        {
            get { return _LectureExamQuestionID; }
            set
            {
                if (_LectureExamQuestionID != value)
                {
                    _LectureExamQuestionID = value;
                    OnPropertyChanged(nameof(LectureExamQuestionID));
                }
            }
        }
        /// <summary>
        /// The chosen option is stored as an integer; nothing here compares it with
        /// QuestionChoiceRight, so that check is left to callers.
        /// </summary>
        private int _LectureExamAnswerDetailChoice;
        public int LectureExamAnswerDetailChoice
        {
            get { return _LectureExamAnswerDetailChoice; }
            set
            {
                if (_LectureExamAnswerDetailChoice != value)
                {
                    _LectureExamAnswerDetailChoice = value;
                    OnPropertyChanged(nameof(LectureExamAnswerDetailChoice));
                }
            }
        }
        /// <summary>
        /// Visibility is held as a string rather than a bool, so callers must agree on its text
        /// values; it is null by default.
        /// </summary>
        private string _LectureExamAnswerDetailVisible;
        public string LectureExamAnswerDetailVisible
        {
            get { return _LectureExamAnswerDetailVisible; }
            set
            {
                // String != compares contents ordinally, so a new string with the same text raises
                // no event, while a change from null to empty does raise one.
                if (_LectureExamAnswerDetailVisible != value)
                {
                    _LectureExamAnswerDetailVisible = value;
                    OnPropertyChanged(nameof(LectureExamAnswerDetailVisible));
                }
            }
        }
        /// <summary>
        /// Mapped string with no default, so it stays null until assigned.
        /// </summary>
        private string _LectureVideoServer;
        public string LectureVideoServer
        {
            get { return _LectureVideoServer; }
            set
            {
                if (_LectureVideoServer != value)
                {
                    _LectureVideoServer = value;
                    OnPropertyChanged(nameof(LectureVideoServer));
                }
            }
        }
        private string _QuestionName;
        /// <summary>
        /// From here on, NotMapped properties are left out by data-annotation mappers and must be
        /// filled by whatever loads the row.
        /// </summary>
        [NotMapped]
        public string QuestionName
        {
            get { return _QuestionName; }
            set
            {
                if (_QuestionName != value)
                {
                    _QuestionName = value;
                    OnPropertyChanged(nameof(QuestionName));
                }
            }
        }
        
        
        /// <summary>
        /// InsertImage and QuestionImage are plain strings; nothing here checks what they refer to.
        /// </summary>
        private string _InsertImage;
        [NotMapped]
        public string InsertImage
        {
            get { return _InsertImage; }
            set
            {
                if (_InsertImage != value)
                {
                    _InsertImage = value;
                    OnPropertyChanged(nameof(InsertImage));
                }
            }
        }
        private string _QuestionImage;
        [NotMapped]
        public string QuestionImage
        {
            get { return _QuestionImage; }
            set
            {
                if (_QuestionImage != value)
                {
                    _QuestionImage = value;
                    OnPropertyChanged(nameof(QuestionImage));
                }
            }
        }
        /// <summary>
        /// Six numbered option slots follow, each an int QuestionChoiceN paired with a string
        /// QuestionChoiceNameN. Unused slots keep 0 and null, so views should not assume all six
        /// are filled.
        /// </summary>
        private int _QuestionChoice1;
        [NotMapped]
        public int QuestionChoice1
        {
            get { return _QuestionChoice1; }
            set
            {
                if (_QuestionChoice1 != value)
                {
                    _QuestionChoice1 = value;
                    OnPropertyChanged(nameof(QuestionChoice1));
                }
            }
        }
        /// <summary>
        /// Option text is separate from the option number, so changing one leaves the other and its
        /// notification untouched.
        /// </summary>
        private string _QuestionChoiceName1;
        [NotMapped]
        public string QuestionChoiceName1
        {
            get { return _QuestionChoiceName1; }
            set
            {
                if (_QuestionChoiceName1 != value)
                {
                    _QuestionChoiceName1 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName1));
                }
            }
        }
        private int _QuestionChoice2;
        [NotMapped]
        public int QuestionChoice2
        {
            get { return _QuestionChoice2; }
            set
            {
                if (_QuestionChoice2 != value)
                {
                    _QuestionChoice2 = value;
                    OnPropertyChanged(nameof(QuestionChoice2));
                }
            }
        }
        private string _QuestionChoiceName2;
        [NotMapped]
        public string QuestionChoiceName2
        {
            get { return _QuestionChoiceName2; }
            set
            {
                if (_QuestionChoiceName2 != value)
                {
                    _QuestionChoiceName2 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName2));
                }
            }
        }
        private int _QuestionChoice3;
        [NotMapped]
        public int QuestionChoice3
        {
            get { return _QuestionChoice3; }
            set
            {
                if (_QuestionChoice3 != value)
                {
                    _QuestionChoice3 = value;
                    OnPropertyChanged(nameof(QuestionChoice3));
                }
            }
        }
        private string _QuestionChoiceName3;
        [NotMapped]
        public string QuestionChoiceName3
        {
            get { return _QuestionChoiceName3; }
            set
            {
                if (_QuestionChoiceName3 != value)
                {
                    _QuestionChoiceName3 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName3));
                }
            }
        }
        private int _QuestionChoice4;
        [NotMapped]
        public int QuestionChoice4
        {
            get { return _QuestionChoice4; }
            set
            {
                if (_QuestionChoice4 != value)
                {
                    _QuestionChoice4 = value;
                    OnPropertyChanged(nameof(QuestionChoice4));
                }
            }
        }
        private string _QuestionChoiceName4;
        [NotMapped]
        public string QuestionChoiceName4
        {
            get { return _QuestionChoiceName4; }
            set
            {
                if (_QuestionChoiceName4 != value)
                {
                    _QuestionChoiceName4 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName4));
                }
            }
        }
        private int _QuestionChoice5;
        [NotMapped]
        public int QuestionChoice5
        {
            get { return _QuestionChoice5; }
            set
            {
                if (_QuestionChoice5 != value)
                {
                    _QuestionChoice5 = value;
                    OnPropertyChanged(nameof(QuestionChoice5));
                }
            }
        }
        private string _QuestionChoiceName5;
        [NotMapped]
        public string QuestionChoiceName5
        {
            get { return _QuestionChoiceName5; }
            set
            {
                if (_QuestionChoiceName5 != value)
                {
                    _QuestionChoiceName5 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName5));
                }
            }
        }
        private int _QuestionChoice6;
        [NotMapped]
        public int QuestionChoice6
        {
            get { return _QuestionChoice6; }
            set
            {
                if (_QuestionChoice6 != value)
                {
                    _QuestionChoice6 = value;
                    OnPropertyChanged(nameof(QuestionChoice6));
                }
            }
        }
        private string _QuestionChoiceName6;
        [NotMapped]
        public string QuestionChoiceName6
        {
            get { return _QuestionChoiceName6; }
            set
            {
                if (_QuestionChoiceName6 != value)
                {
                    _QuestionChoiceName6 = value;
                    OnPropertyChanged(nameof(QuestionChoiceName6));
                }
            }
        }
        /// <summary>
        /// The range is not checked, so any int, such as 0 or 7, is stored as given, even where no
        /// matching slot exists.
        /// </summary>
        private int _QuestionChoiceRight;
        [NotMapped]
        public int QuestionChoiceRight
        {
            get { return _QuestionChoiceRight; }
            set
            {
                if (_QuestionChoiceRight != value)
                {
                    _QuestionChoiceRight = value;
                    OnPropertyChanged(nameof(QuestionChoiceRight));
                }
            }
        }
        /// <summary>
        /// QuestionComment and QuestionCommentDetail are separate strings, and each raises its own
        /// notification.
        /// </summary>
        private string _QuestionComment;
        [NotMapped]
        public string QuestionComment
        {
            get { return _QuestionComment; }
            set
            {
                if (_QuestionComment != value)
                {
                    _QuestionComment = value;
                    OnPropertyChanged(nameof(QuestionComment));
                }
            }
        }
        private string _QuestionCommentDetail;
        [NotMapped]
        public string QuestionCommentDetail
        {
            get { return _QuestionCommentDetail; }
            set
            {
                if (_QuestionCommentDetail != value)
                {
                    _QuestionCommentDetail = value;
                    OnPropertyChanged(nameof(QuestionCommentDetail));
                }
            }
        }
        /// <summary>
        /// This auto-property raises no change notification, so assigning it after binding does not
        /// refresh views, unlike every other property in the class.
        /// </summary>
        [NotMapped]
        public string ExamVideo { get; set; }
        private string _AnswerSaved;
        [NotMapped]
        public string AnswerSaved
        {
            get { return _AnswerSaved; }
            set
            {
                if (_AnswerSaved != value)
                {
                    _AnswerSaved = value;
                    OnPropertyChanged(nameof(AnswerSaved));
                }
            }
        }
        /// <summary>
        /// Starts as the text "0" rather than null, so a bound label shows 0 before any count is
        /// set; because it is text, arithmetic needs parsing first.
        /// </summary>
        private string _CountQuestin = "0";
        public string CountQuestin
        {
            get { return _CountQuestin; }
            set
            {
                if (_CountQuestin != value)
                {
                    _CountQuestin = value;
                    OnPropertyChanged(nameof(CountQuestin));
                }
            }
        }
        /// <summary>
        /// Choice colors hold default(Color) until assigned and match the six option slots by
        /// number.
        /// </summary>
        private Color _Choice1Color;
        public Color Choice1Color
        {
            get { return _Choice1Color; }
            set
            {
                // The guard runs before SetProperty, so that base method is reached only for a
                // differing color; it takes the field by ref so it can write it.
                if (_Choice1Color != value)
                {
                    SetProperty(ref _Choice1Color, value);
                }
            }
        }
        private Color _Choice2Color;
        public Color Choice2Color
        {
            get { return _Choice2Color; }
            set
            {
                if (_Choice2Color != value)
                {
                    SetProperty(ref _Choice2Color, value);
                }
            }
        }
        private Color _Choice3Color;
        public Color Choice3Color
        {
            get { return _Choice3Color; }
            set
            {
                if (_Choice3Color != value)
                {
                    SetProperty(ref _Choice3Color, value);
                }
            }
        }
        private Color _Choice4Color;
        public Color Choice4Color
        {
            get { return _Choice4Color; }
            set
            {
                if (_Choice4Color != value)
                {
                    SetProperty(ref _Choice4Color, value);
                }
            }
        }
        private Color _Choice5Color;
        public Color Choice5Color
        {
            get { return _Choice5Color; }
            set
            {
                if (_Choice5Color != value)
                {
                    SetProperty(ref _Choice5Color, value);
                }
            }
        }
        private Color _Choice6Color;
        public Color Choice6Color
        {
            get { return _Choice6Color; }
            set
            {
                if (_Choice6Color != value)
                {
                    SetProperty(ref _Choice6Color, value);
                }
            }
        }
        /// <summary>
        /// Both visibility flags start false, so bound elements stay hidden until set. They are
        /// independent and can both be true at once.
        /// </summary>
        private bool _VisibleWebView;
        public bool VisibleWebView
        {
            get { return _VisibleWebView; }
            set
            {
                if (_VisibleWebView != value)
                {
                    SetProperty(ref _VisibleWebView, value);
                }
            }
        }
        private bool _VisibleHtml;
        public bool VisibleHtml
        {
            get { return _VisibleHtml; }
            set
            {
                if (_VisibleHtml != value)
                {
                    SetProperty(ref _VisibleHtml, value);
                }
            }
        }
    }
}
