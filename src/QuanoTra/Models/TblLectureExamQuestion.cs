/*
 * Holds one exam question as an object that views can bind to. Each public property wraps a
 * private backing field. Each setter returns early when the new value equals the stored one;
 * otherwise it stores the value and raises a change notification through the base class. The
 * identifier properties and the visibility string carry no NotMapped attribute. The question text,
 * choice, timing, answer and result properties do carry it, so a mapper driven by these
 * annotations skips them. The color and visibility-flag properties hand the store-and-notify step
 * to SetProperty after their own equality check. No setter touches any field but its own, so
 * properties can be assigned in any order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Xamarin.Forms;
using MyCoffeeApp.ViewModels;

namespace QuanoTra.Models
{
    /// <summary>
    /// Derives from BaseViewModel so one object can serve both as a stored record and as the
    /// binding source of a question view. OnPropertyChanged and SetProperty are not defined in this
    /// class, so they come from that base.
    /// </summary>
    public class TblLectureExamQuestion : BaseViewModel
    {
        /// <summary>
        /// Backing fields start at their type defaults: 0 for ints, null for strings, false for
        /// bools and default(DateTime) for the student time. A first assignment of one of those
        /// same values therefore stores nothing and raises no notification.
        /// </summary>
        private int _LectureExamQuestionID;
        private int _LectureExamID;
        private int _QuestionID;
        private string _LectureExamQuestionVisible;
        private string _QuestionName;
        private string _InsertImage;
        private string _QuestionImage;
        private int _QuestionChoice1;
        private string _QuestionChoiceName1;
        private int _QuestionChoice2;
        private string _QuestionChoiceName2;
        private int _QuestionChoice3;
        private string _QuestionChoiceName3;
        private int _QuestionChoice4;
        private string _QuestionChoiceName4;
        private int _QuestionChoice5;
        private string _QuestionChoiceName5;
        private int _QuestionChoice6;
        private string _QuestionChoiceName6;
        private int _QuestionChoiceRight;
        private string _QuestionComment;
        private string _QuestionCommentDetail;
        private int _LectureExamTime;
        private DateTime _LectureExamStudentTime;
        private int _LectureExamMinutes;
        private int _LectureExamAnswerID;
        private int _ResultQuestin;
        /// <summary>
        /// One color per answer slot, numbered like QuestionChoice1 through QuestionChoice6.
        /// Nothing in this class assigns them, so each holds default(Color) until a caller sets it.
        /// </summary>
        private Color _Choice1Color;
        private Color _Choice2Color;
        private Color _Choice3Color;
        private Color _Choice4Color;
        private Color _Choice5Color;
        private Color _Choice6Color;
        /// <summary>
        /// The two display flags are independent: nothing here keeps them exclusive, and both can
        /// be true or false at once.
        /// </summary>
        private bool _VisibleWebView;
        private bool _VisibleHtml;

        /// <summary>
        /// Key marks LectureExamQuestionID as the primary key for annotation-driven mappers.
        /// </summary>
        [Key]
        public int LectureExamQuestionID
        {
            get { return _LectureExamQuestionID; }
            set
            {
                // Same-value guard: assigning the current ID, e.g. 7 over 7, returns before the
                // field write and before OnPropertyChanged, so bound views get no redundant change
                // event. Every int, bool, DateTime and Color setter below repeats this check.
                if (_LectureExamQuestionID == value)
                {
                    return;
                }

                _LectureExamQuestionID = value;
                OnPropertyChanged();
            }
        }

        public int LectureExamID
        {
            get { return _LectureExamID; }
            set
            {
                if (_LectureExamID == value)
                {
                    return;
                }

                _LectureExamID = value;
                OnPropertyChanged();
            }
        }

        public int QuestionID
        {
            get { return _QuestionID; }
            set
            {
                if (_QuestionID == value)
                {
                    return;
                }

                _QuestionID = value;
                OnPropertyChanged();
            }
        }

        public string LectureExamQuestionVisible
        {
            get { return _LectureExamQuestionVisible; }
            set
            {
                // Ordinal comparison matches exact characters. string.Equals returns true for two
                // nulls, so null over null is ignored, while an empty string over null counts as a
                // change and notifies. A change in letter case alone, such as "yes" to "Yes", also
                // notifies.
                if (string.Equals(_LectureExamQuestionVisible, value, StringComparison.Ordinal))
                {
                    return;
                }

                _LectureExamQuestionVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// NotMapped keeps QuestionName, and every property marked the same way after it, out of an
        /// annotation-driven table mapping; those values live only on this object in memory.
        /// </summary>
        [NotMapped]
        public string QuestionName
        {
            get { return _QuestionName; }
            set
            {
                if (string.Equals(_QuestionName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionName = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string InsertImage
        {
            get { return _InsertImage; }
            set
            {
                if (string.Equals(_InsertImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _InsertImage = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionImage
        {
            get { return _QuestionImage; }
            set
            {
                if (string.Equals(_QuestionImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Choice integers and choice names are stored independently. Nothing here checks that a
        /// name exists for a nonzero choice or that the six values differ, so duplicates or gaps
        /// pass through unchanged.
        /// </summary>
        [NotMapped]
        public int QuestionChoice1
        {
            get { return _QuestionChoice1; }
            set
            {
                if (_QuestionChoice1 == value)
                {
                    return;
                }

                _QuestionChoice1 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName1
        {
            get { return _QuestionChoiceName1; }
            set
            {
                if (string.Equals(_QuestionChoiceName1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName1 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int QuestionChoice2
        {
            get { return _QuestionChoice2; }
            set
            {
                if (_QuestionChoice2 == value)
                {
                    return;
                }

                _QuestionChoice2 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName2
        {
            get { return _QuestionChoiceName2; }
            set
            {
                if (string.Equals(_QuestionChoiceName2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName2 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int QuestionChoice3
        {
            get { return _QuestionChoice3; }
            set
            {
                if (_QuestionChoice3 == value)
                {
                    return;
                }

                _QuestionChoice3 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName3
        {
            get { return _QuestionChoiceName3; }
            set
            {
                if (string.Equals(_QuestionChoiceName3, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName3 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int QuestionChoice4
        {
            get { return _QuestionChoice4; }
            set
            {
                if (_QuestionChoice4 == value)
                {
                    return;
                }

                _QuestionChoice4 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName4
        {
            get { return _QuestionChoiceName4; }
            set
            {
                if (string.Equals(_QuestionChoiceName4, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName4 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int QuestionChoice5
        {
            get { return _QuestionChoice5; }
            set
            {
                if (_QuestionChoice5 == value)
                {
                    return;
                }

                _QuestionChoice5 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName5
        {
            get { return _QuestionChoiceName5; }
            set
            {
                if (string.Equals(_QuestionChoiceName5, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName5 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int QuestionChoice6
        {
            get { return _QuestionChoice6; }
            set
            {
                if (_QuestionChoice6 == value)
                {
                    return;
                }

                _QuestionChoice6 = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionChoiceName6
        {
            get { return _QuestionChoiceName6; }
            set
            {
                if (string.Equals(_QuestionChoiceName6, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionChoiceName6 = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// QuestionChoiceRight is a plain int with no range check against the six choice slots; any
        /// value, including 0 or 7, is stored as given.
        /// </summary>
        [NotMapped]
        public int QuestionChoiceRight
        {
            get { return _QuestionChoiceRight; }
            set
            {
                if (_QuestionChoiceRight == value)
                {
                    return;
                }

                _QuestionChoiceRight = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionComment
        {
            get { return _QuestionComment; }
            set
            {
                if (string.Equals(_QuestionComment, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionComment = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public string QuestionCommentDetail
        {
            get { return _QuestionCommentDetail; }
            set
            {
                if (string.Equals(_QuestionCommentDetail, value, StringComparison.Ordinal))
                {
                    return;
                }

                _QuestionCommentDetail = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LectureExamTime, LectureExamStudentTime and LectureExamMinutes are stored separately. No
        /// setter derives one from another, so changing one leaves the others as they were.
        /// </summary>
        [NotMapped]
        public int LectureExamTime
        {
            get { return _LectureExamTime; }
            set
            {
                if (_LectureExamTime == value)
                {
                    return;
                }

                _LectureExamTime = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public DateTime LectureExamStudentTime
        {
            get { return _LectureExamStudentTime; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind. Assigning a Utc value
                // with the same ticks as a stored Local value returns here, so the stored value
                // keeps its old Kind.
                if (_LectureExamStudentTime == value)
                {
                    return;
                }

                _LectureExamStudentTime = value;
                OnPropertyChanged();
            }
        }

        [NotMapped]
        public int LectureExamMinutes
        {
            get { return _LectureExamMinutes; }
            set
            {
                if (_LectureExamMinutes == value)
                {
                    return;
                }

                _LectureExamMinutes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LectureExamAnswerID is not compared with QuestionChoiceRight or any choice here; it is
        /// only stored and announced.
        /// </summary>
        [NotMapped]
        public int LectureExamAnswerID
        {
            get { return _LectureExamAnswerID; }
            set
            {
                if (_LectureExamAnswerID == value)
                {
                    return;
                }

                _LectureExamAnswerID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other string fields, which start null, _CountQuestin starts at "0".
        /// CountQuestin therefore reads "0" before any assignment, a first assignment of "0" raises
        /// no notification, and assigning null does. The value is text, so nothing checks that it
        /// parses as a number.
        /// </summary>
        private string _CountQuestin = "0";

        [NotMapped]
        public string CountQuestin
        {
            get { return _CountQuestin; }
            set
            {
                if (string.Equals(_CountQuestin, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CountQuestin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ResultQuestin starts at 0 and accepts any int. It is not computed from the choices, the
        /// right choice or the answer in this class.
        /// </summary>
        [NotMapped]
        public int ResultQuestin
        {
            get { return _ResultQuestin; }
            set
            {
                if (_ResultQuestin == value)
                {
                    return;
                }

                _ResultQuestin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Color setters check with the Color == operator first. SetProperty is called only when
        /// the value differs, so an equal color never reaches it.
        /// </summary>
        public Color Choice1Color
        {
            get => _Choice1Color;
            set
            {
                if (_Choice1Color == value)
                {
                    return;
                }

                // The field is passed by ref so the base method can write it. The store and the
                // notification happen there rather than in this setter.
                SetProperty(ref _Choice1Color, value);
            }
        }

        public Color Choice2Color
        {
            get => _Choice2Color;
            set
            {
                if (_Choice2Color == value)
                {
                    return;
                }

                SetProperty(ref _Choice2Color, value);
            }
        }

        public Color Choice3Color
        {
            get => _Choice3Color;
            set
            {
                if (_Choice3Color == value)
                {
                    return;
                }

                SetProperty(ref _Choice3Color, value);
            }
        }

        public Color Choice4Color
        {
            get => _Choice4Color;
            set
            {
                if (_Choice4Color == value)
                {
                    return;
                }

                SetProperty(ref _Choice4Color, value);
            }
        }

        public Color Choice5Color
        {
            get => _Choice5Color;
            set
            {
                if (_Choice5Color == value)
                {
                    return;
                }

                SetProperty(ref _Choice5Color, value);
            }
        }

        public Color Choice6Color
        {
            get => _Choice6Color;
            set
            {
                if (_Choice6Color == value)
                {
                    return;
                }

                SetProperty(ref _Choice6Color, value);
            }
        }

        /// <summary>
        /// VisibleWebView starts false, so a view bound to it stays hidden until a caller sets it
        /// to true.
        /// </summary>
        public bool VisibleWebView
        {
            get => _VisibleWebView;
            set
            {
                if (_VisibleWebView == value)
                {
                    return;
                }

                SetProperty(ref _VisibleWebView, value);
            }
        }

        /// <summary>
        /// VisibleHtml also starts false and follows the same guard-then-SetProperty path as
        /// VisibleWebView, with no link between the two.
        /// </summary>
        public bool VisibleHtml
        {
            get => _VisibleHtml;
            set
            {
                if (_VisibleHtml == value)
                {
                    return;
                }

                SetProperty(ref _VisibleHtml, value);
            }
        }

    }
}
