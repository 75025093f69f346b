/*
 * A confirmation popup whose wording and OK action depend on the integer passed to the
 * constructor. Types 0 and 2 check connectivity, clear the stored "userId" preference, close all
 * popups and replace the main page with a login page inside a NavigationPage. Type 1 quits the
 * application. The animation overrides hide the close image and both buttons before the popup
 * appears, animate them in afterwards, and on closing fade the buttons and shrink the frame before
 * the popup is removed.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.Login;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MyCoffeeApp.Views.FPopup;

namespace xamarinchatsr.Views.FPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExitePopaupPage : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and read again by OnLogin. A value other than 0, 1 or 2
        /// leaves the title text unchanged and makes OnLogin do nothing.
        /// </summary>
        int popupType;
        public ExitePopaupPage(int type)
        {
            InitializeComponent();
            popupType = type;
            if (popupType == 0)
            {
                lbltitle.Text = "هل تريد تسجبل الخروج؟";
            }
            else if (popupType == 1)
            {
                lbltitle.Text = "هل تريداغلاق التطبيق؟";
            }
            else if (popupType == 2)
            {
                lbltitle.Text = "هل تريد حذف الحساب نهائيا؟";
            }


        }

        // ### Overrided methods which can affect on animation of showing/closing a PopupPage

        protected override void OnAppearingAnimationBegin()
        {
            base.OnAppearingAnimationBegin();
            // A request of -1 lets the frame size itself again, undoing the fixed height left by
            // the hide animation if the page is shown again.
            FrameContainer.HeightRequest = -1;
            if (!IsAnimationEnabled)
            {
                CloseImage.Rotation = 0;
                CloseImage.Scale = 1d;
                CloseImage.Opacity = 1d;

                BtnOk.Scale = 1d;
                BtnOk.Opacity = 1d;
                BtnCancel.Scale = 1d;
                BtnCancel.Opacity = 1d;

                return;
            }

            // Starting pose for the entrance: small, rotated and invisible.
            // OnAppearingAnimationEndAsync animates these back to rotation 0, scale 1 and opacity
            // 1.
            CloseImage.Rotation = 30d;
            CloseImage.Scale = 0.3d;
            CloseImage.Opacity = 0;

            BtnOk.Scale = 0.3d;
            BtnOk.Opacity = 0;

            BtnCancel.Scale = 0.3d;
            BtnCancel.Opacity = 0;

        }

        protected override async Task OnAppearingAnimationEndAsync()
        {
            if (!IsAnimationEnabled)
                return;

            await Task.WhenAll(new Task[]
            {
                CloseImage.FadeTo(1d),
                CloseImage.ScaleTo(1d, easing: Easing.SpringOut),
                CloseImage.RotateTo(0d),

                BtnOk.ScaleTo(1d),
                BtnOk.FadeTo(1d),

                BtnCancel.ScaleTo(1d),
                BtnCancel.FadeTo(1d),
            });
        }

        protected override async Task OnDisappearingAnimationBeginAsync()
        {
            if (!IsAnimationEnabled)
                return;

            // Animate reports completion through a callback, so this source turns it into a task.
            // The override then returns only after the frame has shrunk and the extra 300 ms delay
            // has passed.
            TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

            double currentHeight = FrameContainer.Height;

            await Task.WhenAll(new Task[]
            {
               BtnOk.FadeTo(0,250),
               BtnCancel.FadeTo(0,250),
            });

            // Tweens HeightRequest from the measured height to 170 over 250 ms.
            FrameContainer.Animate("HideAnimation", (d) => FrameContainer.HeightRequest = d, start: currentHeight, end: 170, length: 250,
                finished: async (d, b) =>
                {
                    await Task.Delay(300);
                    taskSource.TrySetResult(true);
                });
            await taskSource.Task;
        }
        // ### Overrided methods which can affect on animation of showing/closing a PopupPage

        private async void OnLogin(object sender, EventArgs e)
        {
            // Types 0 and 2 run identical steps. Only their title text differs.
            if(popupType==0)
            {
                if (await BaseViewModel.ChekNetWorkConnection())
                {
                    // The stored user id is emptied before the login page replaces the current
                    // main page.
                    Preferences.Set("userId", string.Empty);
                    CloseAllPopup();
                    // A fresh MainPage is kept in the static field on App, while LoginPage becomes
                    // the visible root.
                    MyCoffeeApp.App.curintmainpage = new MyCoffeeApp.Views.MainPage();
                    (Application.Current as MyCoffeeApp.App).MainPage = new NavigationPage(new LoginPage());
                }
                else
                {

                    // Without a connection nothing is cleared, and an error popup is pushed above
                    // this one.
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);

                }

            }
            else if(popupType==1)
            {
                Application.Current.Quit();

            }
            else if (popupType == 2)
            {
                if (await BaseViewModel.ChekNetWorkConnection())
                {
                    Preferences.Set("userId", string.Empty);
                    CloseAllPopup();
                    MyCoffeeApp.App.curintmainpage = new MyCoffeeApp.Views.MainPage();
                    (Application.Current as MyCoffeeApp.App).MainPage = new NavigationPage(new LoginPage());
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);

                }

            }

        }


        private void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        protected override bool OnBackgroundClicked()
        {
            // Returning false leaves closing to CloseAllPopup, which removes every open popup, not
            // just this page.
            CloseAllPopup();

            // Return false if you don't want to close this popup page when a background of the popup page is clicked
            return false;
        }

        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
