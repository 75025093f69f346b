/*
 * Lists question-bank units from ApiService.GetUnit, skipping units with no questions and turning
 * the free, price and subscription fields into display labels. OnItemSelected reads the
 * subscription label that GetLoade wrote: a not-subscribed unit shows an error popup. Any other
 * unit opens TypQuestionBankPage or LessonBankPage, depending on the SettingBankQuestion
 * preference.
 */
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuanoTra.Views.QustionBank;
using QuanoTra.Views.FQuestionbank;
using QuanoTra.Models;
using Rg.Plugins.Popup.Services;

namespace QuanoTra.ViewModel
{
    public class AllQuestionBankViewModel : BaseViewModel
    {
        private TblUnits _selectedItem;
        public Command LoadItemsCommand { get; }
        public ObservableCollection<TblUnits> Items { get; }
        public Command<TblUnits> ItemTapped { get; }
        /// <summary>
        /// Only raises IsBusy; it does not start GetLoade itself.
        /// </summary>
        internal void OnAppearing()
        {
            IsBusy = true;
        }
        public TblUnits SelectedItem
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

        /// <summary>
        /// Async void handler shared by ItemTapped and the SelectedItem setter.
        /// </summary>
        async void OnItemSelected(TblUnits item)
        {
            if (item == null)
                return;
            // QuestionOpen holds the label GetLoade computed, not the API value, so this matches
            // paid units that are not open and every unit covered by the preference override.
            if (item.QuestionOpen == "لم يتم الاشتراك")
            {
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("عفوا , لم يتم الاشتراك"));                
                return;
            }
            // The value "unit" opens the question-type page for the whole unit; any other value,
            // including a missing key read as empty, opens the lesson list instead.
            if (Preferences.Get("SettingBankQuestion", string.Empty) == "unit")
                await Application.Current.MainPage.Navigation.PushAsync(new TypQuestionBankPage(item.UnitID,0));
            else
                 await Application.Current.MainPage.Navigation.PushAsync(new LessonBankPage(item.UnitID));

        }

        public AllQuestionBankViewModel()
        {
            LoadItemsCommand = new Command(async () => { await GetLoade(); });
            Items = new ObservableCollection<TblUnits>();
            ItemTapped = new Command<TblUnits>(OnItemSelected);
        }
        /// <summary>
        /// Rebuilds Items from the API in API order; exceptions are caught without rethrow, leaving
        /// the units added before the failure, and finally clears IsBusy.
        /// </summary>
        async Task GetLoade()
        {
            IsBusy = true;

            try
            {
                Items.Clear();
                    foreach (var category in await ApiService.GetUnit())
                    {
                    var Model = "";
                    var Model1 = "";
                    // Free units get an empty subscription label and so pass OnItemSelected,
                    // unless the preference override below replaces it.
                    if (category.QuestionFree == "مجانى")
                    {
                        Model = "مجانى";
                        Model1 = "";
                    }
                    else
                    {
                        // The price label wraps UnitPrice in fixed text, so a UnitPrice of 50
                        // yields " السعر 50 ج ".
                        Model = " السعر " + category.UnitPrice.ToString() + " ج ";

                        if (category.QuestionOpen == "مفتوح")
                        {
                            Model1 = "تم الاشتراك";
                        }
                        else
                        {
                            Model1 = "لم يتم الاشتراك";
                        }
                    }
                    // Runs after the label is chosen, so when both preferences match it marks
                    // every unit as not subscribed, free ones included.
                    if (Preferences.Get("SettingActiveBankQuestionFree", string.Empty) == "false" && Preferences.Get("Active", string.Empty) == "no")
                    {
                        Model1 = "لم يتم الاشتراك";
                    }
                    // Units with zero questions are not listed at all.
                    if (category.QuestionCount != 0)
                    {
                        Items.Add(new TblUnits()
                        {
                            UnitName = category.UnitName,
                            QuestionFree = category.QuestionFree,
                            StageID = category.StageID,
                            QuestionOpen = Model1,
                            UnitPriceUser = Model,
                            UnitID = category.UnitID,
                            UnitTerm = category.UnitTerm,
                            QuestionCount = category.QuestionCount,
                        }) ;
                    }
                }

            }
            catch (Exception)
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
