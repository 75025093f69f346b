/*
 * Backs the detail page for one lecture: it lists the lecture's videos and files, shows the state
 * of its exam, and routes taps to the matching page. The constructor only stores the lecture and
 * course IDs. OnAppearing starts GetLoade without awaiting it. GetLoade shows a loading popup,
 * fills LectureFile through GetLectureFile, then fills Items from ApiService.GetAllVediosLink and
 * derives ResultExam. LectureExamTapped chooses between the exam page and the answer page by
 * comparing ResultExam with fixed strings. IsVisible turns true only after a load finishes without
 * an exception.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using QuanoTra.Views.FExames;
using QuanoTra.Views.FMain;
using QuanoTra.Views.FVedios;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.Forms.VideoPlayer.Samples;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class DetailVediosViewModel : BaseViewModel

    {
        private TblLectureVideo _selectedItem;
        private TblLectureFile _selectedLectureFile;
        /// <summary>
        /// GlobalLectureID and GlobalCourseID are set once in the constructor and used by every API
        /// call and navigation in this class.
        /// </summary>
        int GlobalLectureID;
        int GlobalCourseID;
        private string _ResultExam;
        private bool _IsVisible;


        public ObservableCollection<TblLectureVideo> Items { get; }
        public TblLectureVideo SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);

                OnItemSelected(value);
            }
        }
        async void OnItemSelected(TblLectureVideo item)
        {
            if (item == null)
                return;
            // Playback needs a network connection; without one, only the error popup is shown.
            if (await BaseViewModel.ChekNetWorkConnection() == true)
            {
                // When the stored DeviInfo preference is "iOS", every video opens in
                // VedioShowPage. On other devices, LectureVideoServer set to "true" selects
                // PlayVideoPage instead.
                if (Preferences.Get("DeviInfo", string.Empty) == "iOS")

                {
                    await Application.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.LectureVideoLink));
                }
                else
                {
                    if (item.LectureVideoServer == "true")
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new PlayVideoPage(item.LectureVideoLink));

                    }
                    else
                    {
                        await Application.Current.MainPage.Navigation.PushAsync(new VedioShowPage(item.LectureVideoLink));
                    }
                }
            }

            else
            {

                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"));

            }
        }

        public Command<TblLectureVideo> ItemTapped { get; }

        public ObservableCollection<TblLectureFile> LectureFile { get; }

        public TblLectureFile SelectedLectureFile
        {
            get => _selectedLectureFile;
            set
            {
                if (Equals(_selectedLectureFile, value))
                    return;
                SetProperty(ref _selectedLectureFile, value);

                OnLectureFileSelected(value);
            }
        }
        async void OnLectureFileSelected(TblLectureFile item)
        {
            if (item == null)
                return;
            // With SettingNoteBookOpen set to "in", the file opens in PDFViewer by link and name.
            // Any other value, including the empty default, takes the download branch.
            if (Preferences.Get("SettingNoteBookOpen", string.Empty) == "in")
            {
                if (await BaseViewModel.ChekNetWorkConnection() == true)
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(item.LectureFileLink, item.LectureFileName));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"));

                }
            }
            else
            {
                try
                {
                    var handler = new HttpClientHandler();
                    // ServicePointManager.SecurityProtocol is process-wide, so this allows TLS 1.1
                    // and 1.2 for later connections anywhere in the app.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;


                    using (var client = new HttpClient(handler))
                    {
                        // The whole response is copied into a MemoryStream, which is disposed when
                        // its using block ends.
                        using (var s = await client.GetStreamAsync(item.LectureFileLink == null ? "" : item.LectureFileLink))
                        {
                            using (var ms = new System.IO.MemoryStream())
                            {
                                await s.CopyToAsync(ms);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed download, such as with no network or a null link, shows its error.
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.Message));
                }
            }
        }


        public Command<TblLectureFile> LectureFileTapped { get; }

        public string ResultExam//على من يحمل نتيجة الامتحان
        {
            get => _ResultExam;
            set
            {
                if (string.Equals(_ResultExam, value, System.StringComparison.Ordinal))
                    return;
                SetProperty(ref _ResultExam, value);
            }

        }
        public bool IsVisible
        {
            get => _IsVisible;
            set
            {
                if (_IsVisible == value)
                    return;
                SetProperty(ref _IsVisible, value);
            }

        }
        public DetailVediosViewModel(int LectureID, int CourseID)
        {
            GlobalLectureID = LectureID;
            GlobalCourseID = CourseID;
            Items = new ObservableCollection<TblLectureVideo>();
            ItemTapped = new Command<TblLectureVideo>(OnItemSelected);
            LectureFile = new ObservableCollection<TblLectureFile>();
            LectureFileTapped = new Command<TblLectureFile>(OnLectureFileSelected);
            // IsVisible starts false and is raised only at the end of a GetLoade that throws
            // nothing.
            IsVisible = false;

        }

        async Task GetLoade()
        {
            try
            {

                // The loading popup is pushed before any request and popped after the video
                // request returns.
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(),true);

                Items.Clear();
                // Files load before videos. GetLectureFile catches its own errors, so a failed
                // file request does not stop the video load.
                await GetLectureFile();
                var videos = await ApiService.GetAllVediosLink(GlobalLectureID, GlobalCourseID);
                await PopupNavigation.Instance.PopAsync();

                // This exact string means no exam. LectureExamTapped compares it character for
                // character, as it does the "not answered" text.
                ResultExam = "لا يوجد إمتحان لهذه المحاضره";
                // If several videos carry an exam, the last one sets ResultExam. For example,
                // ExamMark 10 and StudentMark 7 give "10 / 7". A null videos list throws here, and
                // the catch leaves IsVisible as it was.
                foreach (TblLectureVideo category in videos)
                {
                    Items.Add(category);
                    // Every video carries the state of its lecture's exam.
                    if (category.LectureExam == "true")
                        ResultExam = category.ExamAnswer == "true" ? category.ExamMark.ToString() + " / " + category.StudentMark.ToString() : "لم يتم الاجابة";
                }
                IsVisible = true;

            }//try
            catch (Exception ex)
            {

            }

        }

        async Task GetLectureFile()
        {
            try
            {
                // Clearing before the request keeps repeated loads from doubling the list; a null
                // result leaves it empty.
                LectureFile.Clear();
                var files = await ApiService.GetLectureFile(GlobalLectureID);
                if (files != null)
                    foreach (TblLectureFile category in files)
                    {

                        LectureFile.Add(category);
                    }

            }//try
            catch (Exception ex)
            {


            }

        }

        internal void OnAppearing()
        {
             // The task is not awaited, so OnAppearing returns at once, and each appearance
             // reloads both lists.
             GetLoade();
        }


        /// <summary>
        /// The getter builds a new Command on every read.
        /// </summary>
        public ICommand LectureExamTapped => new Command(async () =>
        {
            // The not-answered text is set only inside the loop, after a video has been added, so
            // Items[0] exists on this branch.
            if (ResultExam == "لم يتم الاجابة")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new LectureExamPage(GlobalLectureID, Items[0].LectureName));
            }
            else if (ResultExam != "لا يوجد إمتحان لهذه المحاضره")
            {
                // Any other value, such as a "10 / 7" score, opens the answer page for this
                // lecture.
                await Application.Current.MainPage.Navigation.PushAsync(new LectureAnswerExamPage(GlobalLectureID));
            }
        });

    }//class
}
