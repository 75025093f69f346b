/*
 * Builds, as part of the home page, a carousel item template whose single image, bound to each
 * item's ImageUrl, sits centred in a row-direction flex layout inside a content view.
 */
using Microsoft.AspNetCore.SignalR.Client;
using MyCoffeeApp.Models;
using MyCoffeeApp.Services;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.Views
{
    public partial class HomePage : ContentPage
    {

        #region Private Properties

      
        #endregion



        #region Templates

        private static DataTemplate CreateCarouselItemTemplate()
        {
            // The factory runs for each realized item, so every item gets its own image and
            // layout.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Margin = new Thickness(5),
                    Aspect = Aspect.AspectFill
                };
                image.SetBinding(Image.SourceProperty, "ImageUrl");
                // Start alignment keeps the image at the top of the row instead of stretching it
                // to the row's height.
                FlexLayout.SetAlignSelf(image, FlexAlignSelf.Start);

                var flexLayout = new FlexLayout
                {
                    Direction = FlexDirection.Row,
                    JustifyContent = FlexJustify.Center
                };
                flexLayout.Children.Add(image);

                return new Xamarin.Forms.ContentView
                {
                    Content = flexLayout
                };
            });
        }

        #endregion

    }
}
