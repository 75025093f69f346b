/*
 * Holds the data and on-screen state for one exam question so a Xamarin.Forms page can bind to it
 * directly. Three properties carry no NotMapped attribute and map to stored columns: the key
 * ExamQuestionID, ExamID and ExamQuestionVisible. The question text, images, six choice ids with
 * their names, the right choice, comments, timing, counters and answer id are marked NotMapped, so
 * they are filled at run time. The six choice colors and two visibility flags hold view state.
 * Every setter except SaveVisible's first compares against the stored value and returns early when
 * they are equal; otherwise it stores the value and notifies through a BaseViewModel member. The
 * setters share no state, so they can be called in any order.
 */
using MyCoffeeApp.ViewModels;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Xamarin.Forms;

namespace QuanoTra.Models
{
    /// <summary>
    /// Inherits BaseViewModel, so OnPropertyChanged and SetProperty come from that base class, and
    /// a page can use an instance as its binding context without a wrapper.
    /// </summary>
    public class TblExamQuestion : BaseViewModel

    {
        private int _examquestionid;
        /// <summary>
        /// Key marks ExamQuestionID as the entity key for any mapper that reads
        /// System.ComponentModel.DataAnnotations attributes; it is the only property here with that
        /// attribute.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int ExamQuestionID
        {
            get { return _examquestionid; }
            set
            {
                // The early return keeps a repeated assignment silent: if the ID is already 7,
                // setting 7 again neither writes the field nor raises a change event, so bound
                // views are not refreshed for nothing.
                if (_examquestionid == value)
                {
                    return;
                }
                _examquestionid = value;
                OnPropertyChanged(nameof(ExamQuestionID));
            }
        }

        private int _examid;
        /// <summary>
        /// There is no NotMapped attribute here, so an attribute-driven mapper treats ExamID as a
        /// persisted column alongside the key.
        /// </summary>
        public int ExamID
        {
            get { return _examid; }
            set
            {
                if (_examid == value)
                {
                    return;
                }
                _examid = value;
                OnPropertyChanged(nameof(ExamID));
            }
        }

        private string _examquestionvisible;
        public string ExamQuestionVisible
        {
            get { return _examquestionvisible; }
            set
            {
                // Ordinal comparison is case-sensitive and ignores culture, so changing "Yes" to
                // "yes" counts as a change and notifies. Two nulls compare equal and are skipped,
                // while null and "" differ and do raise a notification.
                if (string.Equals(_examquestionvisible, value, StringComparison.Ordinal))
                {
                    return;
                }
                _examquestionvisible = value;
                OnPropertyChanged(nameof(ExamQuestionVisible));
            }
        }

        private string _questionname;
        /// <summary>
        /// NotMapped keeps this and every later attributed property out of attribute-driven
        /// mapping, so these values exist only in memory and must be set by whoever loads the
        /// question.
        /// </summary>
        [NotMapped]
        public string QuestionName
        {
            get { return _questionname; }
            set
            {
                if (string.Equals(_questionname, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionname = value;
                OnPropertyChanged(nameof(QuestionName));
            }
        }

        private string _insertimage;
        [NotMapped]
        public string InsertImage
        {
            get { return _insertimage; }
            set
            {
                if (string.Equals(_insertimage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _insertimage = value;
                OnPropertyChanged(nameof(InsertImage));
            }
        }

        private string _questionimage;
        [NotMapped]
        public string QuestionImage
        {
            get { return _questionimage; }
            set
            {
                if (string.Equals(_questionimage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionimage = value;
                OnPropertyChanged(nameof(QuestionImage));
            }
        }

        /// <summary>
        /// The six choice slots follow one pattern: an int QuestionChoiceN paired with a string
        /// QuestionChoiceNameN. Nothing here links the two members of a pair or checks them against
        /// each other, so each setter accepts any value on its own.
        /// </summary>
        private int _questionchoice1;
        [NotMapped]
        public int QuestionChoice1
        {
            get { return _questionchoice1; }
            set
            {
                if (_questionchoice1 == value)
                {
                    return;
                }
                _questionchoice1 = value;
                OnPropertyChanged(nameof(QuestionChoice1));
            }
        }

        private string _questionchoicename1;
        [NotMapped]
        public string QuestionChoiceName1
        {
            get { return _questionchoicename1; }
            set
            {
                if (string.Equals(_questionchoicename1, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename1 = value;
                OnPropertyChanged(nameof(QuestionChoiceName1));
            }
        }

        private int _questionchoice2;
        [NotMapped]
        public int QuestionChoice2
        {
            get { return _questionchoice2; }
            set
            {
                if (_questionchoice2 == value)
                {
                    return;
                }
                _questionchoice2 = value;
                OnPropertyChanged(nameof(QuestionChoice2));
            }
        }

        private string _questionchoicename2;
        [NotMapped]
        public string QuestionChoiceName2
        {
            get { return _questionchoicename2; }
            set
            {
                if (string.Equals(_questionchoicename2, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename2 = value;
                OnPropertyChanged(nameof(QuestionChoiceName2));
            }
        }

        private int _questionchoice3;
        [NotMapped]
        public int QuestionChoice3
        {
            get { return _questionchoice3; }
            set
            {
                if (_questionchoice3 == value)
                {
                    return;
                }
                _questionchoice3 = value;
                OnPropertyChanged(nameof(QuestionChoice3));
            }
        }

        private string _questionchoicename3;
        [NotMapped]
        public string QuestionChoiceName3
        {
            get { return _questionchoicename3; }
            set
            {
                if (string.Equals(_questionchoicename3, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename3 = value;
                OnPropertyChanged(nameof(QuestionChoiceName3));
            }
        }

        private int _questionchoice4;
        [NotMapped]
        public int QuestionChoice4
        {
            get { return _questionchoice4; }
            set
            {
                if (_questionchoice4 == value)
                {
                    return;
                }
                _questionchoice4 = value;
                OnPropertyChanged(nameof(QuestionChoice4));
            }
        }

        private string _questionchoicename4;
        [NotMapped]
        public string QuestionChoiceName4
        {
            get { return _questionchoicename4; }
            set
            {
                if (string.Equals(_questionchoicename4, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename4 = value;
                OnPropertyChanged(nameof(QuestionChoiceName4));
            }
        }

        private int _questionchoice5;
        [NotMapped]
        public int QuestionChoice5
        {
            get { return _questionchoice5; }
            set
            {
                if (_questionchoice5 == value)
                {
                    return;
                }
                _questionchoice5 = value;
                OnPropertyChanged(nameof(QuestionChoice5));
            }
        }

        private string _questionchoicename5;
        [NotMapped]
        public string QuestionChoiceName5
        {
            get { return _questionchoicename5; }
            set
            {
                if (string.Equals(_questionchoicename5, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename5 = value;
                OnPropertyChanged(nameof(QuestionChoiceName5));
            }
        }

        private int _questionchoice6;
        [NotMapped]
        public int QuestionChoice6
        {
            get { return _questionchoice6; }
            set
            {
                if (_questionchoice6 == value)
                {
                    return;
                }
                _questionchoice6 = value;
                OnPropertyChanged(nameof(QuestionChoice6));
            }
        }

        private string _questionchoicename6;
        [NotMapped]
        public string QuestionChoiceName6
        {
            get { return _questionchoicename6; }
            set
            {
                if (string.Equals(_questionchoicename6, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questionchoicename6 = value;
                OnPropertyChanged(nameof(QuestionChoiceName6));
            }
        }

        private int _questionchoiceright;
        /// <summary>
        /// Stored as a plain int with no check against the six choice values, so any number is
        /// accepted, including the default 0, which holds until something assigns a value.
        /// </summary>
        [NotMapped]
        public int QuestionChoiceRight
        {
            get { return _questionchoiceright; }
            set
            {
                if (_questionchoiceright == value)
                {
                    return;
                }
                _questionchoiceright = value;
                OnPropertyChanged(nameof(QuestionChoiceRight));
            }
        }

        private string _questioncomment;
        [NotMapped]
        public string QuestionComment
        {
            get { return _questioncomment; }
            set
            {
                if (string.Equals(_questioncomment, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questioncomment = value;
                OnPropertyChanged(nameof(QuestionComment));
            }
        }

        private string _questioncommentdetail;
        [NotMapped]
        public string QuestionCommentDetail
        {
            get { return _questioncommentdetail; }
            set
            {
                if (string.Equals(_questioncommentdetail, value, StringComparison.Ordinal))
                {
                    return;
                }
                _questioncommentdetail = value;
                OnPropertyChanged(nameof(QuestionCommentDetail));
            }
        }

        private int _examtime;
        /// <summary>
        /// ExamTime and ExamMinutes are separate ints with no conversion or consistency kept
        /// between them; each notifies only for itself.
        /// </summary>
        [NotMapped]
        public int ExamTime
        {
            get { return _examtime; }
            set
            {
                if (_examtime == value)
                {
                    return;
                }
                _examtime = value;
                OnPropertyChanged(nameof(ExamTime));
            }
        }

        private DateTime _examstudenttime;
        [NotMapped]
        public DateTime ExamStudentTime
        {
            get { return _examstudenttime; }
            set
            {
                // DateTime.Equals compares only ticks and ignores Kind. For example, with the
                // stored value at noon local time, assigning the same instant as noon UTC with
                // equal ticks counts as equal: the field keeps its old Kind and no notification is
                // raised.
                if (_examstudenttime.Equals(value))
                {
                    return;
                }
                _examstudenttime = value;
                OnPropertyChanged(nameof(ExamStudentTime));
            }
        }

        private int _examminutes;
        [NotMapped]
        public int ExamMinutes
        {
            get { return _examminutes; }
            set
            {
                if (_examminutes == value)
                {
                    return;
                }
                _examminutes = value;
                OnPropertyChanged(nameof(ExamMinutes));
            }
        }

        /// <summary>
        /// This starts at the string "0" rather than null, so a binding shows 0 before anything is
        /// assigned. Because the comparison is ordinal, "0" and "00" count as different values.
        /// </summary>
        private string _countquestin = "0";
        [NotMapped]
        public string CountQuestin
        {
            get { return _countquestin; }
            set
            {
                if (string.Equals(_countquestin, value, StringComparison.Ordinal))
                {
                    return;
                }
                _countquestin = value;
                OnPropertyChanged(nameof(CountQuestin));
            }
        }

        private int _resultquestin;
        /// <summary>
        /// ResultQuestin is an int while CountQuestin is a string; nothing in this class converts
        /// between them or keeps them in step.
        /// </summary>
        [NotMapped]
        public int ResultQuestin
        {
            get { return _resultquestin; }
            set
            {
                if (_resultquestin == value)
                {
                    return;
                }
                _resultquestin = value;
                OnPropertyChanged(nameof(ResultQuestin));
            }
        }

        private int _examanswerid;
        [NotMapped]
        public int ExamAnswerID
        {
            get { return _examanswerid; }
            set
            {
                if (_examanswerid == value)
                {
                    return;
                }
                _examanswerid = value;
                OnPropertyChanged(nameof(ExamAnswerID));
            }
        }

        private Color _Choice1Color;
        /// <summary>
        /// The color and visibility properties delegate to SetProperty from BaseViewModel rather
        /// than calling OnPropertyChanged directly, and they carry no NotMapped attribute.
        /// </summary>
        public Color Choice1Color
        {
            get
            {
                return _Choice1Color;
            }
            set
            {
                // Color's == operator decides equality here, so SetProperty is only reached when
                // the new color differs from the stored one by that operator.
                if (_Choice1Color == value)
                    return;

                SetProperty(ref _Choice1Color, value, nameof(Choice1Color));
            }
        }

        private Color _Choice2Color;
        public Color Choice2Color
        {
            get
            {
                return _Choice2Color;
            }
            set
            {
                if (_Choice2Color == value)
                    return;

                SetProperty(ref _Choice2Color, value, nameof(Choice2Color));
            }
        }

        private Color _Choice3Color;
        public Color Choice3Color
        {
            get
            {
                return _Choice3Color;
            }
            set
            {
                if (_Choice3Color == value)
                    return;

                SetProperty(ref _Choice3Color, value, nameof(Choice3Color));
            }
        }

        private Color _Choice4Color;
        public Color Choice4Color
        {
            get
            {
                return _Choice4Color;
            }
            set
            {
                if (_Choice4Color == value)
                    return;

                SetProperty(ref _Choice4Color, value, nameof(Choice4Color));
            }
        }

        private Color _Choice5Color;
        public Color Choice5Color
        {
            get
            {
                return _Choice5Color;
            }
            set
            {
                if (_Choice5Color == value)
                    return;

                SetProperty(ref _Choice5Color, value, nameof(Choice5Color));
            }
        }

        private Color _Choice6Color;
        public Color Choice6Color
        {
            get
            {
                return _Choice6Color;
            }
            set
            {
                if (_Choice6Color == value)
                    return;

                SetProperty(ref _Choice6Color, value, nameof(Choice6Color));
            }
        }

        private bool _VisibleWebView;
        /// <summary>
        /// VisibleWebView and VisibleHtml are independent flags: nothing in this class makes them
        /// exclusive, so both can be true or both false at once. Whoever sets them must keep the
        /// pair consistent.
        /// </summary>
        public bool VisibleWebView
        {
            get
            {
                return _VisibleWebView;
            }
            set
            {
                if (_VisibleWebView == value)
                    return;

                SetProperty(ref _VisibleWebView, value, nameof(VisibleWebView));
            }
        }

        private bool _VisibleHtml;
        /// <summary>
        /// VisibleHtml starts false, as does VisibleWebView, so neither view is flagged visible
        /// until a caller sets one of them.
        /// </summary>
        public bool VisibleHtml
        {
            get
            {
                return _VisibleHtml;
            }
            set
            {
                if (_VisibleHtml == value)
                    return;

                SetProperty(ref _VisibleHtml, value, nameof(VisibleHtml));
            }
        }

        /// <summary>
        /// Enables the answer choices of the exam page; they stay tappable unless it is set false.
        /// </summary>
        public bool SaveVisible { get; set; } = true;

    }
}
