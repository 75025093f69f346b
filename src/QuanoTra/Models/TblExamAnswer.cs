/*
 * Holds one exam answer together with the question text, up to six choices with their labels and
 * colours, and two view flags, as a bindable object derived from BaseViewModel. Each setter
 * compares the incoming value with its backing field and returns early when they match. Only a
 * real change reaches OnPropertyChanged, or SetProperty for the colour and bool members. The
 * answer identifiers, the chosen value, the visibility text and the video server carry no
 * [NotMapped]. The question and choice details carry [NotMapped], so a DataAnnotations-aware
 * mapper leaves them out of the table. No member reads or updates another, so callers set each
 * value on its own.
 */
using Newtonsoft.Json;
using MyCoffeeApp.ViewModels;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Xamarin.Forms;

namespace QuanoTra.Models
{
    /// <summary>
    /// Every property below keeps a private backing field and exposes it through an
    /// equality-guarded setter, so bindings are told only about actual changes.
    /// </summary>
    public class TblExamAnswer : BaseViewModel
    {
        /// <summary>
        /// Backing fields of int type start at 0, so a new instance reports 0 for every ID until a
        /// value is assigned.
        /// </summary>
        private int _ExamAnswerDetailID;
        public int ExamAnswerDetailID
        {
            get => _ExamAnswerDetailID;
            set
            {
                // The early return means assigning the same ID twice, such as 5 then 5, raises
                // nothing; only a change such as 5 to 6 reaches OnPropertyChanged.
                if (_ExamAnswerDetailID == value)
                    return;
                _ExamAnswerDetailID = value;
                // nameof keeps the notified name tied to the property, so renaming the property
                // also renames the notification.
                OnPropertyChanged(nameof(ExamAnswerDetailID));
            }
        }
        private int _ExamAnswerID;
        public int ExamAnswerID
        {
            get => _ExamAnswerID;
            set
            {
                if (_ExamAnswerID == value)
                    return;
                _ExamAnswerID = value;
                OnPropertyChanged(nameof(ExamAnswerID));
            }
        }
        private int _ExamQuestionID;
        public int ExamQuestionID
        {
            get => _ExamQuestionID;
            set
            {
                if (_ExamQuestionID == value)
                    return;
                _ExamQuestionID = value;
                OnPropertyChanged(nameof(ExamQuestionID));
            }
        }
        /// <summary>
        /// Holds the chosen option as an int; an unset instance reports 0, the same starting value
        /// as QuestionChoice1 through QuestionChoice6 and QuestionChoiceRight.
        /// </summary>
        private int _ExamAnswerDetailChoice;
        public int ExamAnswerDetailChoice
        {
            get => _ExamAnswerDetailChoice;
            set
            {
                if (_ExamAnswerDetailChoice == value)
                    return;
                _ExamAnswerDetailChoice = value;
                OnPropertyChanged(nameof(ExamAnswerDetailChoice));
            }
        }
        private string _ExamAnswerDetailVisible;
        public string ExamAnswerDetailVisible
        {
            get => _ExamAnswerDetailVisible;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" notifies, while
                // setting null over null returns early because string.Equals treats two nulls as
                // equal.
                if (string.Equals(_ExamAnswerDetailVisible, value, StringComparison.Ordinal))
                    return;

                _ExamAnswerDetailVisible = value;
                OnPropertyChanged(nameof(ExamAnswerDetailVisible));
            }
        }
        /// <summary>
        /// Stays mapped, unlike ExamVideo and the question fields below, which carry [NotMapped].
        /// </summary>
        private string _LectureVideoServer;
        public string LectureVideoServer
        {
            get => _LectureVideoServer;
            set
            {
                if (string.Equals(_LectureVideoServer, value, StringComparison.Ordinal))
                    return;

                _LectureVideoServer = value;
                OnPropertyChanged(nameof(LectureVideoServer));
            }
        }
        private string _QuestionName;
        /// <summary>
        /// [NotMapped] excludes this and the following question fields from database mapping, so
        /// their values are neither saved nor loaded through it and live only on this object.
        /// </summary>
        [NotMapped]
        public string QuestionName
        {
            get => _QuestionName;
            set
            {
                if (string.Equals(_QuestionName, value, StringComparison.Ordinal))
                    return;

                _QuestionName = value;
                OnPropertyChanged(nameof(QuestionName));
            }
        }

        /// <summary>
        /// InsertImage and QuestionImage are plain strings with no format check here; any text is
        /// accepted, and only an ordinal difference triggers notification.
        /// </summary>
        private string _InsertImage;
        [NotMapped]
        public string InsertImage
        {
            get => _InsertImage;
            set
            {
                if (string.Equals(_InsertImage, value, StringComparison.Ordinal))
                    return;

                _InsertImage = value;
                OnPropertyChanged(nameof(InsertImage));
            }
        }

        private string _QuestionImage;
        [NotMapped]
        public string QuestionImage
        {
            get => _QuestionImage;
            set
            {
                if (string.Equals(_QuestionImage, value, StringComparison.Ordinal))
                    return;

                _QuestionImage = value;
                OnPropertyChanged(nameof(QuestionImage));
            }
        }

        /// <summary>
        /// Choice slots run from 1 to 6, each an int value beside a QuestionChoiceNameN label and a
        /// ChoiceNColor. A question with fewer options leaves the later ints at 0 and the names at
        /// null unless they are set.
        /// </summary>
        private int _QuestionChoice1;
        [NotMapped]
        public int QuestionChoice1
        {
            get => _QuestionChoice1;
            set
            {
                if (_QuestionChoice1 == value)
                    return;
                _QuestionChoice1 = value;
                OnPropertyChanged(nameof(QuestionChoice1));
            }
        }
        private string _QuestionChoiceName1;
        [NotMapped]
        public string QuestionChoiceName1
        {
            get => _QuestionChoiceName1;
            set
            {
                if (string.Equals(_QuestionChoiceName1, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName1 = value;
                OnPropertyChanged(nameof(QuestionChoiceName1));
            }
        }

        private int _QuestionChoice2;
        [NotMapped]
        public int QuestionChoice2
        {
            get => _QuestionChoice2;
            set
            {
                if (_QuestionChoice2 == value)
                    return;
                _QuestionChoice2 = value;
                OnPropertyChanged(nameof(QuestionChoice2));
            }
        }

        private string _QuestionChoiceName2;
        [NotMapped]
        public string QuestionChoiceName2
        {
            get => _QuestionChoiceName2;
            set
            {
                if (string.Equals(_QuestionChoiceName2, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName2 = value;
                OnPropertyChanged(nameof(QuestionChoiceName2));
            }
        }

        private int _QuestionChoice3;
        [NotMapped]
        public int QuestionChoice3
        {
            get => _QuestionChoice3;
            set
            {
                if (_QuestionChoice3 == value)
                    return;
                _QuestionChoice3 = value;
                OnPropertyChanged(nameof(QuestionChoice3));
            }
        }
        private string _QuestionChoiceName3;
        [NotMapped]
        public string QuestionChoiceName3
        {
            get => _QuestionChoiceName3;
            set
            {
                if (string.Equals(_QuestionChoiceName3, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName3 = value;
                OnPropertyChanged(nameof(QuestionChoiceName3));
            }
        }

        private int _QuestionChoice4;
        [NotMapped]
        public int QuestionChoice4
        {
            get => _QuestionChoice4;
            set
            {
                if (_QuestionChoice4 == value)
                    return;
                _QuestionChoice4 = value;
                OnPropertyChanged(nameof(QuestionChoice4));
            }
        }

        private string _QuestionChoiceName4;
        [NotMapped]
        public string QuestionChoiceName4
        {
            get => _QuestionChoiceName4;
            set
            {
                if (string.Equals(_QuestionChoiceName4, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName4 = value;
                OnPropertyChanged(nameof(QuestionChoiceName4));
            }
        }

        private int _QuestionChoice5;
        [NotMapped]
        public int QuestionChoice5
        {
            get => _QuestionChoice5;
            set
            {
                if (_QuestionChoice5 == value)
                    return;
                _QuestionChoice5 = value;
                OnPropertyChanged(nameof(QuestionChoice5));
            }
        }
        private string _QuestionChoiceName5;
        [NotMapped]
        public string QuestionChoiceName5
        {
            get => _QuestionChoiceName5;
            set
            {
                if (string.Equals(_QuestionChoiceName5, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName5 = value;
                OnPropertyChanged(nameof(QuestionChoiceName5));
            }
        }

        private int _QuestionChoice6;
        [NotMapped]
        public int QuestionChoice6
        {
            get => _QuestionChoice6;
            set
            {
                if (_QuestionChoice6 == value)
                    return;
                _QuestionChoice6 = value;
                OnPropertyChanged(nameof(QuestionChoice6));
            }
        }
        private string _QuestionChoiceName6;
        [NotMapped]
        public string QuestionChoiceName6
        {
            get => _QuestionChoiceName6;
            set
            {
                if (string.Equals(_QuestionChoiceName6, value, StringComparison.Ordinal))
                    return;

                _QuestionChoiceName6 = value;
                OnPropertyChanged(nameof(QuestionChoiceName6));
            }
        }
        /// <summary>
        /// Holds an int in the same form as QuestionChoice1 through QuestionChoice6; nothing in
        /// this class compares it with ExamAnswerDetailChoice.
        /// </summary>
        private int _QuestionChoiceRight;
        [NotMapped]
        public int QuestionChoiceRight
        {
            get => _QuestionChoiceRight;
            set
            {
                if (_QuestionChoiceRight == value)
                    return;
                _QuestionChoiceRight = value;
                OnPropertyChanged(nameof(QuestionChoiceRight));
            }
        }
        /// <summary>
        /// QuestionComment and QuestionCommentDetail are independent texts; setting one never
        /// changes or notifies the other.
        /// </summary>
        private string _QuestionComment;
        [NotMapped]
        public string QuestionComment
        {
            get => _QuestionComment;
            set
            {
                if (string.Equals(_QuestionComment, value, StringComparison.Ordinal))
                    return;

                _QuestionComment = value;
                OnPropertyChanged(nameof(QuestionComment));
            }
        }
        private string _QuestionCommentDetail;
        [NotMapped]
        public string QuestionCommentDetail
        {
            get => _QuestionCommentDetail;
            set
            {
                if (string.Equals(_QuestionCommentDetail, value, StringComparison.Ordinal))
                    return;

                _QuestionCommentDetail = value;
                OnPropertyChanged(nameof(QuestionCommentDetail));
            }
        }
        private string _ExamVideo;
        [NotMapped]
        public string ExamVideo
        {
            get => _ExamVideo;
            set
            {
                if (string.Equals(_ExamVideo, value, StringComparison.Ordinal))
                    return;

                _ExamVideo = value;
                OnPropertyChanged(nameof(ExamVideo));
            }
        }
        /// <summary>
        /// AnswerSaved is text rather than a bool, so the guard uses ordinal string equality and
        /// any difference in spelling or case counts as a change.
        /// </summary>
        private string _AnswerSaved;
        [NotMapped]
        public string AnswerSaved
        {
            get => _AnswerSaved;
            set
            {
                if (string.Equals(_AnswerSaved, value, StringComparison.Ordinal))
                    return;

                _AnswerSaved = value;
                OnPropertyChanged(nameof(AnswerSaved));
            }
        }

        /// <summary>
        /// The colour properties carry no [NotMapped]. Color is a Xamarin.Forms struct compared
        /// with ==, so SetProperty is skipped when the new colour equals the stored one.
        /// </summary>
        private Color _Choice1Color;
        public Color Choice1Color
        {
            get => _Choice1Color;
            set
            {
                if (_Choice1Color == value)
                    return;
                // This setter does not assign _Choice1Color itself; the field is passed by ref to
                // SetProperty, so any update happens inside that call.
                SetProperty(ref _Choice1Color, value);
            }
        }


        private Color _Choice2Color;
        public Color Choice2Color
        {
            get => _Choice2Color;
            set
            {
                if (_Choice2Color == value)
                    return;
                SetProperty(ref _Choice2Color, value);
            }
        }

        private Color _Choice3Color;
        public Color Choice3Color
        {
            get => _Choice3Color;
            set
            {
                if (_Choice3Color == value)
                    return;
                SetProperty(ref _Choice3Color, value);
            }
        }


        private Color _Choice4Color;
        public Color Choice4Color
        {
            get => _Choice4Color;
            set
            {
                if (_Choice4Color == value)
                    return;
                SetProperty(ref _Choice4Color, value);
            }
        }
        private Color _Choice5Color;
        public Color Choice5Color
        {
            get => _Choice5Color;
            set
            {
                if (_Choice5Color == value)
                    return;
                SetProperty(ref _Choice5Color, value);
            }
        }


        private Color _Choice6Color;
        public Color Choice6Color
        {
            get => _Choice6Color;
            set
            {
                if (_Choice6Color == value)
                    return;
                SetProperty(ref _Choice6Color, value);
            }
        }
        /// <summary>
        /// Starts at "0" rather than null, so a binding shows 0 before any count is assigned;
        /// because the count is a string, callers must convert it for arithmetic.
        /// </summary>
        private string _CountQuestin = "0";
        [NotMapped]
        public string CountQuestin
        {
            get => _CountQuestin;
            set
            {
                if (string.Equals(_CountQuestin, value, StringComparison.Ordinal))
                    return;

                _CountQuestin = value;
                OnPropertyChanged(nameof(CountQuestin));
            }
        }
        /// <summary>
        /// VisibleWebView and VisibleHtml are separate flags, and no code here keeps them
        /// exclusive, so both may be true or both false at once.
        /// </summary>
        private bool _VisibleWebView;
        public bool VisibleWebView
        {
            get => _VisibleWebView;
            set
            {
                if (_VisibleWebView == value)
                    return;
                SetProperty(ref _VisibleWebView, value);
            }
        }
        private bool _VisibleHtml;
        public bool VisibleHtml
        {
            get => _VisibleHtml;
            set
            {
                if (_VisibleHtml == value)
                    return;
                SetProperty(ref _VisibleHtml, value);
            }
        }
    }
}
