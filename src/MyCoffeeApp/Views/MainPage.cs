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
            // The detail's own bar carries HomePage's title view (badges, chat icons) and the menu
            // button, so the app's bar is hidden while this page is on top.
            Detail = new NavigationPage(new HomePage());
            NavigationPage.SetHasNavigationBar(this, false);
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
