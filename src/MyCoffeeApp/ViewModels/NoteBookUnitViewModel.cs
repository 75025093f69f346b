using MyCoffeeApp.Views.FNoteBook;
using QuanoTra.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MyCoffeeApp.ViewModels
{
    /// <summary>
    /// The notebooks of one unit (NoteBookPage), labelled and gated as in NoteBookViewModel.
    /// </summary>
    public class NoteBookUnitViewModel : BaseViewModel
    {
        private readonly int GlobalUnitID;
        public ObservableCollection<TblNoteBook> NootItems { get; }
        public Command LoadItemsCommand { get; }
        public Command<TblNoteBook> NooteItemTapped { get; }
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
        private async void OnNootItemSelected(TblNoteBook item)
        {
            if (item == null)
                return;
            if (item.NoteBookOpen == "لم يتم الاشتراك")
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("عفوا , لم يتم الاشتراك"), true);
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(new DetailNoteBookPage(item.NoteBookID));
            }
        }
        public NoteBookUnitViewModel(int UnitID)
        {
            GlobalUnitID = UnitID;
            NootItems = new ObservableCollection<TblNoteBook>();
            NooteItemTapped = new Command<TblNoteBook>(OnNootItemSelected);
            IsNoteBookVisible = true;
            IsBusy = true;
            LoadItemsCommand = new Command(async () => await GetLoade());
        }
        private async Task GetLoade()
        {
            IsBusy = true;
            try
            {
                NootItems.Clear();
                var res = await Services.ApiService.GetNoteBookUnit(GlobalUnitID);
                foreach (var item in res)
                {
                    string TxtPrice = item.NoteBookFree == "مجانى" ? "مجانى" : " السعر " + item.NoteBookPrice.ToString() + " ج ";
                    string TxtOpen = item.NoteBookOpen != "مفتوح" ? "لم يتم الاشتراك" : item.NoteBookFree == "مجانى" ? "" : "تم الاشتراك";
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
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
