/*
 * Loads the detail entries of one notebook from the API into Items and opens an entry when it is
 * tapped. The notebook ID given to the constructor is captured by LoadItemsCommand, which clears
 * the list, refills it from ApiService.GetDetailNoteBook and clears IsBusy. A tap opens the
 * entry's link either in the in-app PDF viewer or through the system launcher, depending on a
 * stored preference.
 */
using MyCoffeeApp.Services;
using QuanoTra.Models;
using QuanoTra.Views.FMain;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace MyCoffeeApp.ViewModels
{
    public class DetailNoteBookViewModel : BaseViewModel
    {

        public ObservableCollection<TblNoteBookDetail> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command<TblNoteBookDetail> ItemTapped { get; }
        public ICommand OpenWebCommand { get; }
        public IOpenUriService openService { get; }
        private async void OnNootItemSelected(TblNoteBookDetail item)
        {
            try
            {
                if (item == null)
                    return;

                // Only the exact value "in" selects the in-app viewer; a missing preference comes
                // back empty and uses the launcher.
                string openMode = Preferences.Get("SettingNoteBookOpen", string.Empty);
                if ( openMode == "in")
                {
                    // PDFViewer receives the entry's link and its name.
                    await Application.Current.MainPage.Navigation.PushAsync(new PDFViewer(item.NoteBookDetailLink, item.NoteBookDetailName));
                }
                else
                {
                    // A null link becomes "", and new Uri("") throws. The catch shows that error.
                    // The bool from TryOpenAsync is ignored.
                    await Launcher.TryOpenAsync(new Uri(item.NoteBookDetailLink ?? ""));                
                }
            }
            catch (Exception ex)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.Message), true);
            }
        }
        public DetailNoteBookViewModel(int NoteBookID)
        {
            Items = new ObservableCollection<TblNoteBookDetail>();
            ItemTapped = new Command<TblNoteBookDetail>(OnNootItemSelected);
            openService = new OpenUriService();
            // Passes the command parameter, as a string, to the URI service.
            OpenWebCommand = new DelegateCommand<string>((string p) => {
                openService.Open(p);
            });
            LoadItemsCommand = new Command(async () => await GetLoade(NoteBookID));
            // The view model starts busy; GetLoade clears IsBusy once loading ends.
            IsBusy = true;
        }
        private async Task GetLoade(int NoteBookID)
        {
            IsBusy = true;
            try
            {
                // Clearing first means a reload replaces the list rather than appending to it.
                Items.Clear();               
                    var res = await Services.ApiService.GetDetailNoteBook(NoteBookID);
                    foreach (var item in res)
                    {
                        Items.Add(item);
                    }                                   
            }
            catch (Exception)
            {
                // A failed request is swallowed: the list keeps whatever was added before the
                // failure, and no message is shown.
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
