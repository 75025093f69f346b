/*
 * Lists either units or notebooks, chosen by the SettingNoteBook preference when the view model is
 * built. GetLoade fills one of two collections from the API; notebook rows are rebuilt with
 * display text for price and subscription state. Tapping a unit opens NoteBookPage for that unit;
 * tapping a notebook opens DetailNoteBookPage unless its subscription text marks it as not
 * subscribed. GetNoteBooks is virtual so a subclass can supply a different notebook list.
 */
using MyCoffeeApp.Views.FNoteBook;
using QuanoTra.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyCoffeeApp.ViewModels
{
    public class NoteBookViewModel : BaseViewModel
    {
        public ObservableCollection<TblUnits> UnitItems { get; }
        public ObservableCollection<TblNoteBook> NootItems { get; }
        public Command LoadItemsCommand { get; }
        public Command<TblUnits> UnitItemTapped { get; }
        public Command<TblNoteBook> NooteItemTapped { get; }
        /// <summary>
        /// IsUnitVisibl and IsNoteBookVisible are set as opposites in the constructor, and GetLoade
        /// loads only the collection for the visible one.
        /// </summary>
        private bool _IsUnitVisibl;
        public bool IsUnitVisibl
        {
            get { return _IsUnitVisibl; }
            set
            {
                if (_IsUnitVisibl == value)
                    return;

                SetProperty(ref _IsUnitVisibl, value);
            }
        }
        private bool _IsNoteBookVisible;
        public bool IsNoteBookVisible
        {
            get { return _IsNoteBookVisible; }
            set
            {
                if (_IsNoteBookVisible == value)
                    return;

                SetProperty(ref _IsNoteBookVisible, value);
            }
        }
        private async void OnUnitItemSelected(TblUnits item)
        {
            if (item == null)
                return;

            // The unit's ID is passed to NoteBookPage.
            await Application.Current.MainPage.Navigation.PushAsync(new NoteBookPage(item.UnitID));
        }
        private async void OnNootItemSelected(TblNoteBook item)
        {
            try
            {
                if (item == null)
                    return;
                // This compares against the text GetLoade writes into NoteBookOpen for closed
                // notebooks, not the API value, so the two strings must stay identical.
                if (item.NoteBookOpen == "لم يتم الاشتراك")
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("عفوا , لم يتم الاشتراك"), true);
                }
                else
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new DetailNoteBookPage(item.NoteBookID));

                }
            }
            catch (Exception ex)
            {
                // Shows the full exception text, including its stack trace.
                await DisplayAlert("", ex?.ToString() ?? "", "ok");
            }
        }
        public NoteBookViewModel()
        {
            UnitItems = new ObservableCollection<TblUnits>();
            NootItems = new ObservableCollection<TblNoteBook>();
            UnitItemTapped = new Command<TblUnits>(OnUnitItemSelected);
            NooteItemTapped = new Command<TblNoteBook>(OnNootItemSelected);

            // Only "unit" shows units; an empty or any other value shows notebooks.
            if (Preferences.Get("SettingNoteBook", string.Empty) == "unit")
            {
                IsUnitVisibl = true;
                IsNoteBookVisible = false;
            }
            else
            {
                IsUnitVisibl = false;
                IsNoteBookVisible = true;
            }
            // Starts busy; GetLoade clears it when loading ends.
            IsBusy = true;
            LoadItemsCommand = new Command(async () => await GetLoade());
        }
        /// <summary>
        /// The notebooks the list shows: the stage's, or one unit's in NoteBookUnitViewModel.
        /// </summary>
        protected virtual Task<System.Collections.Generic.List<TblNoteBook>> GetNoteBooks() => Services.ApiService.GetNoteBook();
        private async Task GetLoade()
        {
            IsBusy = true;
            try
            {
                // Both collections are cleared, so a reload replaces rather than appends.
                UnitItems.Clear();
                NootItems.Clear();
                if (IsUnitVisibl)
                {
                    var resunit = await Services.ApiService.GetUnitoteBook();
                    foreach (var item in resunit)
                    {
                        UnitItems.Add(item);
                    }
                }
                else
                {
                    var res = await GetNoteBooks();
                    foreach (var item in res)
                    {
                        // Worked case: an open paid notebook priced 50 gets the price text " السعر
                        // 50 ج " and the subscribed label; a closed one keeps that price text but
                        // gets the not-subscribed label, which blocks taps; an open free notebook
                        // gets the free label as price and empty open text.
                        string TxtPrice = "";
                        string TxtOpen = "";
                        if (item.NoteBookFree == "مجانى")
                        {
                            TxtPrice = "مجانى";
                        }
                        else
                        {
                            TxtPrice = " السعر " + item.NoteBookPrice.ToString() + " ج ";
                        }
                        if (item.NoteBookOpen == "مفتوح")
                        {
                            if (item.NoteBookFree == "مجانى")
                            {
                                TxtOpen = "";
                            }
                            else
                            {
                                TxtOpen = "تم الاشتراك";
                            }
                        }
                        else
                        {
                            TxtOpen = "لم يتم الاشتراك";
                        }
                        // A new item is built instead of reusing the API object, and only the
                        // listed fields are carried over; NoteBookPrice is not copied, and its
                        // display text goes in NoteBookPriceUser.
                        NootItems.Add(new TblNoteBook
                        {
                            NoteBookName = item.NoteBookName,
                            NoteBookFree = item.NoteBookFree,
                            NoteBookID = item.NoteBookID,
                            NoteBookOpen = TxtOpen,
                            NoteBookPriceUser = TxtPrice,
                            UnitID = item.UnitID
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Errors are swallowed; the collections keep whatever was added and no message is
                // shown.
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
