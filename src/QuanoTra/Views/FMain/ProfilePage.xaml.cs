/*
 * Profile page that switches between two tab panels and lets the user pick an image and upload it.
 * Tab state lives in the visibility of Tab1 and Tab2 and in the two tab buttons' colors, which the
 * constructor and both tab handlers set together. The upload goes from the file picker into a
 * multipart form, which is sent through the shared upload client. A loading popup covers the
 * upload, and a success or error popup follows it.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuanoTra.Views.FMain
{
    [DesignTimeVisible(false)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and reused for every upload.
        /// </summary>
        private readonly Services.FileUploadClient _fileUploadClient;
        string PhotoPath = "";
        bool _keepUploading = true;
        public ProfilePage()
        {
            InitializeComponent();
            BindingContext = new ViewModel.ProfileViewModel();
            // Starts in the same state BtnTab1_Clicked sets, so the first tab shows and its button
            // gets the highlight color.
            Tab1.IsVisible = true;
            Tab2.IsVisible = false;
            BtnTab1.BackgroundColor = Color.FromHex("#EAC86E");
            BtnTab2.BackgroundColor = Color.FromHex("#F2F2F2");
            _fileUploadClient = new Services.FileUploadClient();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void BtnPikImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                var pickResult = await FilePicker.PickAsync(new PickOptions
                {
                    FileTypes = FilePickerFileType.Images,
                    PickerTitle = "اختر الصورة"
                });

                // A cancelled pick yields null, so nothing is uploaded and no popup is pushed.
                if (pickResult == null)
                    return;
                SetControls(startUpload: true);

                // The loading popup stays on the stack until one of the PopAsync calls below,
                // whether the upload succeeds or not.
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage());
                // Disposing the form content also closes the picked file's stream.
                using var fileContent = new MultipartFormDataContent();
                // The picked file is sent under the form field name "file" with its original file
                // name.
                fileContent.Add(new StreamContent(await pickResult.OpenReadAsync()), "file", pickResult.FileName);
                if (await _fileUploadClient.UploadFile(fileContent) == true)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    // The preview changes only after a successful upload, and loads from the
                    // picked file's local path.
                    FileImage.Source = ImageSource.FromFile(pickResult.FullPath);
                    await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.SuccesPage());
                }
                else
                {
                    // A false result just closes the loading popup, with no message shown.
                    await PopupNavigation.Instance.PopAsync(true);

                }
                SetControls(startUpload: false);
            }
            catch (Exception ex)
            {
                // The exception may come before the loading popup was pushed, such as from the
                // picker, so a popup is only popped if one is open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.ToString()));
            }
        }
        private void SetControls(bool startUpload)
        {

        }
        private void BtnTab1_Clicked(object sender, EventArgs e)
        {
            // Exactly one panel is visible at a time, and the visible panel's button gets the
            // highlight color.
            Tab1.IsVisible = true;
            Tab2.IsVisible = false;
            BtnTab1.BackgroundColor = Color.FromHex("#EAC86E");
            BtnTab2.BackgroundColor = Color.FromHex("#F2F2F2");

        }

        private void BtnTab2_Clicked(object sender, EventArgs e)
        {
            Tab1.IsVisible = false;
            Tab2.IsVisible = true;
            BtnTab1.BackgroundColor = Color.FromHex("#F2F2F2");
            BtnTab2.BackgroundColor = Color.FromHex("#EAC86E");
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new xamarinchatsr.Views.FPopup.ExitePopaupPage(0));
        }

        private void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PushAsync(new xamarinchatsr.Views.FPopup.ExitePopaupPage(2));
        }
    }
}
