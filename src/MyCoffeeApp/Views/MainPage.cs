using System;
using ShoppingCarts.Model;
using Xamarin.Forms;

namespace MyCoffeeApp.Views
{
    /// <summary>
    /// The flyout host a saved user starts on: MasterPage is the menu and HomePage the detail. A
    /// menu entry closes the menu and pushes its page on the app's navigation.
    /// </summary>
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            var masterPage = new MasterPage();
            masterPage.ListView.ItemSelected += OnItemSelected;
            Master = masterPage;
            Detail = new HomePage();
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event again with no item.
            if (!(e.SelectedItem is MasterPageItem item))
                return;

            ((ListView)sender).SelectedItem = null;
            IsPresented = false;
            await Application.Current.MainPage.Navigation.PushAsync((Page)Activator.CreateInstance(item.TargetType));
        }
    }
}
