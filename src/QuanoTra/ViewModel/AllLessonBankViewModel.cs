/*
 * Backs a list of the lessons in one unit. LoadItemsCommand fetches the unit's lessons from
 * ApiService and shows only those that have questions. Choosing a lesson, through SelectedItem or
 * ItemTapped, opens TypQuestionBankPage for that unit and lesson. The constructor's command
 * closure captures the unit id.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using QuanoTra.Models;
using QuanoTra.Views.QustionBank;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class AllLessonBankViewModel : BaseViewModel
    {
        private TblLesson _selectedItem;

        public Command LoadItemsCommand { get; }
        public ObservableCollection<TblLesson> Items { get; }
        public Command<TblLesson> ItemTapped { get; }

        internal void OnAppearing()
        {
            IsBusy = true;
        }

        public TblLesson SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Assigning the lesson that is already selected returns here, so it neither raises
                // a change nor pushes the page a second time.
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        /// <summary>
        /// Shared by the SelectedItem setter and ItemTapped; a null item, as when the selection is
        /// cleared, does nothing.
        /// </summary>
        private async void OnItemSelected(TblLesson item)
        {
            if (item == null)
                return;
            // This will push the TypQuestionBankPage onto the navigation stack

            await Application.Current.MainPage.Navigation.PushAsync(new TypQuestionBankPage(item.UnitID, item.LessonID));
        }


        public AllLessonBankViewModel(int UnitID)
        {
            LoadItemsCommand = new Command(async () => await GetLoade(UnitID));
            Items = new ObservableCollection<TblLesson>();
            ItemTapped = new Command<TblLesson>(OnItemSelected);


        }



        private async Task GetLoade(int UnitID)
        {
            IsBusy = true;
            try
            {
                // The list is cleared before the fetch, so a reload replaces it. Lessons whose
                // QuestionCount is 0 are skipped, so a unit with 3 lessons, one of them empty,
                // lists 2.
                Items.Clear();
                var items = await ApiService.GetLesson(UnitID);
                foreach (var item in items)
                {
                    if (item.QuestionCount != 0)
                        Items.Add(item);

                }


            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
