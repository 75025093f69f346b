using Microsoft.AspNetCore.SignalR.Client;
using MyCoffeeApp.DataStore;
using MyCoffeeApp.Models;
using MyCoffeeApp.NetworkData;
using MyCoffeeApp.Services;
using MyCoffeeApp.WishList;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {

        #region Private Properties

      
        #endregion



        #region constructor

        public HomePage()
        {
            // A failure while loading the XAML is caught here, so the page is still constructed.
            try
            {

                InitializeComponent();
               
            }
            catch (Exception ex)
            {
               
                 ex.CaptureException();

            }
        }

        #endregion

        #region Templates

        private static DataTemplate CreateCarouselItemTemplate()
        {
            // The factory runs once per item, so every slide gets its own Image and layout.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFill
                };
                // The path is resolved against each item's binding context; if the item has no
                // ImageUrl property, the slide shows no image and no error is raised.
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                FlexLayout.SetAlignSelf(image, FlexAlignSelf.Start);

                var flexLayout = new FlexLayout
                {
                    Direction = FlexDirection.Row,
                    JustifyContent = FlexJustify.Center
                };
                flexLayout.Children.Add(image);

                return new ContentView
                {
                    Content = flexLayout
                };
            });
        }

        #endregion

    }
}
