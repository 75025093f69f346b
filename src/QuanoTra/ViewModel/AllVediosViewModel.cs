/*
 * Groups the lectures from ApiService.GetAllVedios into Month entries keyed by month ID, and
 * applies the access rules when a lecture is tapped. GetLoade rewrites each lecture's free and
 * center flags in place into marker strings. It then either appends the lecture to the group
 * already made for its MonthID or starts a new group. OnItemSelected reads Preferences and either
 * shows an error popup or pushes DetailsVediosPage for the lecture and its course.
 */
using MonkeyCache.FileStore;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using QuanoTra.Views.FVedios;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    /// <summary>
    /// Lectures from the API grouped by month. The access rules in OnItemSelected are the same as in
    /// AllCourceVediosViewModel, and both must change together.
    /// </summary>
    public class AllVediosViewModel : BaseViewModel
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
                if (Equals(_selectedItem, value))
                    return;
                SetProperty(ref _selectedItem, value);


                // The setter and ItemTapped both call OnItemSelected, which does nothing for a
                // null item, as when the selection is cleared.
                OnItemSelected(value);
            }
        }
        async void OnItemSelected(TblLecture item)
        {

            if (item == null)
                return;
            String FAction = "";


            // Lectures whose LectureFree was "true" carry the spaced free marker after GetLoade,
            // and only they skip the active-account check.
            if (item.LectureFree == " مجانى ")
            {
                var ActiveLectureFree = Preferences.Get("SettingActiveLectureFree", string.Empty);
                var UserActive = Preferences.Get("Active", string.Empty);
                // A missing preference reads as empty, so a free lecture is blocked only when the
                // two keys hold exactly "false" and "no".
                if (ActiveLectureFree == "false" && UserActive == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("لم يتم الاشتراك"));
                    return;
                }
                FAction = "مفتوح";
            }
            else
            {

                var UserActive = Preferences.Get("Active", string.Empty);
                if (UserActive == "no")
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("حسابك غير مفعل"));
                    return;

                }

                // A center lecture opens for center students; otherwise only a paid course opens
                // the lecture.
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
            if (FAction == "مفتوح")
            {
                await Application.Current.MainPage.Navigation.PushAsync(new DetailsVediosPage(item.LectureID, item.CourseID));
            }

        }
        public AllVediosViewModel()
        {

            Items = new ObservableCollection<Month>();
            ItemTapped = new Command<TblLecture>(OnItemSelected);

            LoadItemsCommand = new Command(async () => await GetLoade());




        }

        private async Task GetLoade()
        {
            try
            {

                // monthIds is new on each call and Items is cleared, so the two start in step.
                Items.Clear();
                List<int> monthIds = new List<int>();
                var lectures = await ApiService.GetAllVedios();
                if (lectures != null)
                    foreach (TblLecture category in lectures)
                    {
                        // The raw "true" flags become the markers OnItemSelected compares.
                        category.LectureFree = category.LectureFree == "true" ? " مجانى " : "";
                        category.LectureCenter = category.LectureCenter == "true" ? "متاح لطلاب السنتر" : "";
                        // For example, MonthIDs 3, 5, 3 give two groups in order of first
                        // appearance: "3" with LectureCount 2 and "5" with 1.
                        if (monthIds.Contains(category.MonthID) == true)
                        {
                            // Lecturemonth holds the ID as text, so the lookup compares against
                            // MonthID.ToString(), for example "3".
                            Month monthGroup = Items.FirstOrDefault(o => o.Lecturemonth == category.MonthID.ToString());
                            monthGroup.LectureCount = monthGroup.LectureCount + 1;
                            // The API object itself is added, already carrying its rewritten
                            // markers.
                            monthGroup.Lecture.Add(category);
                        }
                        else
                        {
                            Items.Add(new Month()
                            {
                                LectureCount = 1,
                                // StudentPay is group-wide and comes from the first lecture of each month.
                                StudentPay = category.CoursePay == "مدفوع" ? "مشترك" : "لم يتم الاشتراك فى هذا الشهر",
                                Lecturemonth = category.MonthID.ToString(),
                                Lecture = new ObservableCollection<TblLecture>() { category }
                            });
                            monthIds.Add(category.MonthID);
                        }
                    }
            }
            catch (Exception ex)
            {
                IsBusy = false;

            }
            finally
            {
                // IsBusy ends false whether the loop finishes or an exception stops it partway.
                IsBusy = false;

            }

        }

        internal void OnAppearing()
        {
            // OnAppearing only raises IsBusy; GetLoade lowers it again.
            IsBusy = true;
        }
    }
}
