/*
 * Groups the lectures returned by ApiService.GetAllCourceVedios into one Month per course name,
 * and decides whether a tapped lecture may open. LoadItemsCommand runs GetLoade, which clears
 * Items and copies each lecture into its course group. While copying, it turns the raw "true" free
 * and center flags into the marker strings that OnItemSelected later compares. A tap reaches
 * OnItemSelected through ItemTapped or the SelectedItem setter. That method reads stored
 * Preferences and either shows an ErrorMessagePage popup or pushes DetailsVediosPage with the
 * lecture and course IDs. OnAppearing only raises IsBusy, and GetLoade lowers it when it ends.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.Services;
using QuanoTra.Models;
using QuanoTra.Views.FVedios;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MyCoffeeApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using MyCoffeeApp.Views.FPopup;

namespace QuanoTra.ViewModel

{
    public class AllCourceVediosViewModel : BaseViewModel
    {
        private TblLecture _selectedItem;

        public ObservableCollection<Month> Items { get; }
        public Command<TblLecture> ItemTapped { get; }
        public Command LoadItemsCommand { get; }
        public TblLecture SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Selecting the item already held does nothing, so the same lecture can only open
                // again through ItemTapped or after SelectedItem has changed.
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);


                OnItemSelected(value);
            }
        }
        async void OnItemSelected(TblLecture item)
        {

            if (item == null)
                return;
            String FAction = "";



            // The free marker is compared with its surrounding spaces, exactly as GetLoade writes
            // it into key1. Any other LectureFree value falls to the non-free branch.
            if (item.LectureFree == " مجانى ")
            {
                // Preferences.Get returns the empty default for a key that was never stored, and
                // empty matches neither "false" nor "no". So on a fresh install a free lecture
                // opens, and only both settings together (free lectures off and the account
                // inactive) block it.
                var ActiveLectureFree = Preferences.Get("SettingActiveLectureFree", string.Empty);
                var UserActive = Preferences.Get("Active", string.Empty);
                if (ActiveLectureFree == "false" && UserActive == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("لم يتم الاشتراك"));
                    return;
                }
                FAction = "مفتوح";
            }
            else
            {

                // An inactive account blocks every non-free lecture before the center and payment
                // checks run.
                var UserActive = Preferences.Get("Active", string.Empty);
                if (UserActive == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("حسابك غير مفعل"));
                    return;

                }

                // Center access needs both the center marker on the lecture and the StudentCenter
                // preference set to "true". Otherwise a paid course still opens the lecture, and
                // anything else stops with a popup.
                if (item.LectureCenter == "متاح لطلاب السنتر" && Preferences.Get("StudentCenter", string.Empty) == "true")
                {
                    FAction = "مفتوح";
                }
                else if (item.CoursePay == "مدفوع")
                {
                    FAction = "مفتوح";
                }
                else
                {

                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("لم يتم الاشتراك فى هذه المحاضرة"));
                    return;
                }
            }
            if (item.CourseOpen == "مفتوح")
            {
                FAction = "مفتوح";
            }
            // Reaching this point means one of the branches above set the open marker, so the
            // detail page is pushed with the lecture and course IDs.
            if (FAction == "مفتوح")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new DetailsVediosPage(item.LectureID, item.CourseID));
            }

        }
        public AllCourceVediosViewModel()
        {

            Items = new ObservableCollection<Month>();
            // ItemTapped calls the same handler as the SelectedItem setter, so both paths apply
            // the same access rules.
            ItemTapped = new Command<TblLecture>(OnItemSelected);

            // Nothing is fetched in the constructor; the load runs only when this command
            // executes.
            LoadItemsCommand = new Command(async () => await GetLoade());




        }

        /// <summary>
        /// Rebuilds the groups from scratch. courseNames is new on each call and Items is cleared,
        /// so the two start in step.
        /// </summary>
        private async Task GetLoade()
        {
            try
            {

                // Clearing first means running the command again rebuilds the groups instead of
                // adding to them.
                Items.Clear();
                List<string> courseNames = new List<string>();
                // A null result leaves Items empty; the foreach below is the only statement
                // governed by this if.
                var lectures = await ApiService.GetAllCourceVedios();
                if (lectures != null)

                    foreach (TblLecture category in lectures)
                    {
                        // count is reset for each lecture, so it is always 1 when it is used
                        // below.
                        int count = 0;
                        string key1 = "";
                        String key4 = "";
                        String key5 = "";
                        // Any LectureFree value other than "true" leaves key1 empty, and the copy
                        // then fails the free check in OnItemSelected.
                        if (category.LectureFree == "true")
                        {
                            key1 = " مجانى ";
                        }
                        // key5 is worked out for every lecture but used only when a new group is
                        // created, so a group's StudentPay follows the first lecture of that
                        // course.
                        if (category.CoursePay == "مدفوع")
                        {
                            key5 = "مشترك";
                        }
                        else
                        {
                            key5 = "لم يتم الاشتراك فى هذا الكورس";
                        }
                        if (category.LectureCenter == "true")
                        {
                            key4 = "متاح لطلاب السنتر";
                        }
                        // courseNames records which course names already have a group, so
                        // FirstOrDefault finds one here. Example: three lectures of one course
                        // give a single group whose LectureCount goes 1, 2, 3.
                        if (courseNames.Contains(category.CourseName) == true)
                        {
                            count = count + 1;
                            Month courseGroup = Items.FirstOrDefault(o => o.Lecturemonth == category.CourseName);
                            courseGroup.LectureCount = courseGroup.LectureCount + count;
                            // The group receives a new TblLecture with the converted markers in
                            // LectureFree and LectureCenter; every other listed field is copied
                            // from the API object.
                            courseGroup.Lecture.Add(new TblLecture
                            {
                                LectureCenter = key4,
                                LectureFree = key1,
                                LectureCourseNumberID = category.LectureCourseNumberID,
                                LectureMonthNumberID = category.LectureMonthNumberID,
                                LectureName = category.LectureName,
                                LectureOnline = category.LectureOnline,
                                LectureTerm = category.LectureTerm,
                                LectureView = category.LectureView,
                                LectureVisible = category.LectureVisible,
                                LectureID = category.LectureID,
                                LectureImage = category.LectureImage,
                                CourseID = category.CourseID,
                                CourseName = category.CourseName,
                                CourseOpen = category.CourseOpen,
                                CoursePay = category.CoursePay,
                                VideoCount = category.VideoCount,
                                StageID = category.StageID,
                                MonthID = category.MonthID
                            });


                        }
                        else
                        {
                            count = count + 1;
                            // A new group is keyed by course name in Lecturemonth. ToString on a
                            // null CourseName throws, and the catch below then ends the load with
                            // the groups already added left in Items.
                            Items.Add(new Month()
                            {
                                LectureCount = count,
                                StudentPay = key5,
                                Lecturemonth = category.CourseName.ToString(),
                                Lecture = new ObservableCollection<TblLecture>() {
                        new TblLecture
                         {
                            LectureFree = key1,
                            LectureCenter = key4,
                                            LectureCourseNumberID = category.LectureCourseNumberID,
                             LectureMonthNumberID = category.LectureMonthNumberID,
                                            LectureName = category.LectureName,
                                            LectureOnline = category.LectureOnline,
                                            LectureTerm = category.LectureTerm,
                                            LectureView = category.LectureView,
                                            LectureVisible = category.LectureVisible,
                                            LectureID = category.LectureID,
                             LectureImage = category.LectureImage,
                                             CourseID = category.CourseID,
                               CourseName = category.CourseName,
                                CourseOpen = category.CourseOpen,
                                 CoursePay = category.CoursePay,
                                  VideoCount = category.VideoCount,
                                   StageID = category.StageID,
                                      MonthID = category.MonthID
                        }
                            }
                            });
                            // Recording the name only after the group is added keeps courseNames
                            // and Items in step for the lookup above.
                            courseNames.Add(category.CourseName);
                        }

                    }
            }
            catch (Exception ex)
            {
                // An exception ends the loop early and leaves the groups built so far in Items.
                IsBusy = false;

            }
            finally
            {
                // finally runs after success and after failure, so IsBusy always ends false.
                IsBusy = false;

            }

        }
        internal void OnAppearing()
        {
            // OnAppearing only raises IsBusy; GetLoade sets it back to false when the load
            // finishes.
            IsBusy = true;
        }
    }
}
