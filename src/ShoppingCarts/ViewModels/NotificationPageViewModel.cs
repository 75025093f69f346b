/*
 * Loads the notification list. RefreshItemsCommand runs ExecuteLoadItemsCommand, which clears
 * Items, adds a fixed greeting entry with today's short date, then appends every notification
 * returned by ApiService.SeeAll. Exceptions are swallowed, and IsBusy is cleared in the finally
 * block either way.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MvvmHelpers.Commands;

namespace ShoppingCarts.ViewModels
{
    public class NotificationPageViewModel : BaseViewModel
    {
        private ObservableCollection<TblNotifyStudent> items;
        public ObservableCollection<TblNotifyStudent> Items
        {
            get => items;
            set
            {
                if (Equals(Items, value))
                {
                    return;
                }

                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public AsyncCommand RefreshItemsCommand { get; }

        public NotificationPageViewModel()
        {
            Items = new ObservableCollection<TblNotifyStudent>();

            RefreshItemsCommand = new AsyncCommand(ExecuteLoadItemsCommand);
        }

        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;
            try
            {
                Items.Clear();

                // The greeting is added before the await, so it always comes first and stays even
                // when SeeAll throws.
                Items.Add(new TblNotifyStudent
                {
                    NotifyMessage = "اهلا ومرحبا بكم",
                    NotifyDate = DateTime.Now.ToShortDateString()

                });
                foreach (var item in await ApiService.SeeAll())
                {
                    Items.Add(item);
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
