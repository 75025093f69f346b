/*
 * Backs a login screen that holds a phone number and a password as validatable fields and toggles
 * password visibility with an icon. The login command validates both fields before calling the
 * login API. BtnLogin checks network access and shows a loading popup around the API call. On
 * success it stores the phone number in preferences and swaps the current page for HomePage; on
 * failure or an exception it replaces the loading popup with an error popup. The sign-up command
 * pushes RegisterPage, whose view model pops back here.
 */
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyCoffeeApp.ViewModel
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts false by default; the constructor sets it to true, which runs the setter's
        /// notifications once.
        /// </summary>
        private bool _isPasswordShow;

        public Validators.ValidatableObject<string> UserName
        {
            get => userName;
            set
            {
                if (Equals(UserName, value))
                    return;

                userName = value;

                // LoginCommand builds a new Command on every read, so announcing it makes bindings
                // fetch a fresh instance when the field object is replaced.
                OnPropertyChanged(nameof(LoginCommand));
                OnPropertyChanged(nameof(UserName));
            }
        }
        public Validators.ValidatablePair<string> Password
        {
            get => password;
            set
            {
                if (Equals(Password, value))
                    return;

                password = value;

                OnPropertyChanged(nameof(LoginCommand));
                OnPropertyChanged(nameof(Password));
            }
        }
        public bool IsPasswordShow
        {
            get => _isPasswordShow;
            set
            {
                if (_isPasswordShow == value)
                    return;

                _isPasswordShow = value;
                // The icon and both toggle commands are re-announced so bindings re-read them;
                // ShowHidePassIcon picks its file name from the new value.
                OnPropertyChanged(nameof(ShowHidePassIcon));
                OnPropertyChanged(nameof(ShowHidePaswoordTapCommand));
                OnPropertyChanged(nameof(ShowHideTapCommand));
                OnPropertyChanged(nameof(IsPasswordShow));
                OnPropertyChanged("ShowHideIcon");
            }
        }
        public string ShowHidePassIcon
        {
            get
            {
                // Worked case: IsPasswordShow false gives HidePass.png, true gives ShowPass.png.
                if (IsPasswordShow == false)
                    return "HidePass.png";
                else
                    return "ShowPass.png";
            }
        }
        /// <summary>
        /// Field initializers run before any constructor body, so UserName and Password are
        /// non-null when AddValidationRules adds rules to them.
        /// </summary>
        Validators.ValidatableObject<string> userName = new Validators.ValidatableObject<string>();
        Validators.ValidatablePair<string> password = new Validators.ValidatablePair<string>();
        public LoginViewModel()
        {
            // Changing the default false to true runs the setter, so the icon and commands are
            // announced once at start.
            IsPasswordShow = true;
            AddValidationRules();
        }
        public void AddValidationRules()
        {
            // The phone number must be non-empty and pass the length rule with MinimunLenght 8 and
            // MaximunLenght 11.
            UserName.Validations.Add(new Validators.Rules.IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل رقم الهاتف" });
            UserName.Validations.Add(new Validators.Rules.IsLenghtValidRule<string> { ValidationMessage = "تأكد من تسجيل 11 رقم",  MaximunLenght = 11 ,MinimunLenght = 8});

            // Only Item1 of the pair gets rules here; Item2 has none in this view model.
            Password.Item1.Validations.Add(new Validators.Rules.IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل كلمة المرور" });
            Password.Item1.Validations.Add(new Validators.Rules.IsValidPasswordRule<string> { ValidationMessage = "كلمة المرور لا تقل عن 6 احرف" });
        }
        private bool AreFieldsValid()
        {
            // Both fields are validated in separate statements before combining, so both Validate
            // calls always run even when the first fails.
            var validUserName = UserName.Validate();
            var validPassword = Password.Validate();
            return validUserName & validPassword;
        }
        /// <summary>
        /// ShowHidePaswoordTapCommand and ShowHideTapCommand do the same toggle; each read of
        /// either property returns a new Command.
        /// </summary>
        public ICommand ShowHidePaswoordTapCommand => new Command(() =>
        {
            IsPasswordShow = !IsPasswordShow;
        });
        public ICommand LoginCommand => new Command(() =>
        {
            // When validation fails nothing is sent and no popup appears.
            if (AreFieldsValid())
            {
                BtnLogin();
            }
        });
        public ICommand ShowHideTapCommand => new Command(() =>
        {
            IsPasswordShow = !IsPasswordShow;
        });
        public ICommand SignUpCommand => new Command(async () =>
        {           
            // The loading popup stays up while RegisterPage is pushed and is popped once the push
            // completes.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);
            await Application.Current.MainPage.Navigation.PushAsync(new RegisterPage());
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        });
        /// <summary>
        /// async void: LoginCommand cannot await it, so errors are handled by the catch below.
        /// </summary>
        private async void BtnLogin()
        {
            try
            {
                var connected = Connectivity.NetworkAccess;
                // Any access level other than Internet, such as constrained or local-only, is
                // treated as offline.
                if (connected != NetworkAccess.Internet)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }
                else
                {
                    // The loading popup pushed here is popped in both result branches, or by the
                    // catch.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage(), true);
                    LoginModel model = new LoginModel();
                    model.PhoneNumber = UserName.Value;
                    // Item1 of the password pair holds the password that is sent.
                    model.Password = Password.Item1.Value;
                    // The API returns a bool; on false the reason shown is read from
                    // ResultMessage.Message.
                    var result = await Services.ApiService.Login(model);
                    if (result == true)
                    {                      
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        // RegisterPageViewModel writes the same key after a sign-up, so both paths
                        // leave the phone number in preferences.
                        Preferences.Set("FatherFhone", UserName.Value);
                        // The current page is popped first and HomePage pushed after, so HomePage
                        // takes its place on the stack.
                        await Application.Current.MainPage.Navigation.PopAsync();
                        await Application.Current.MainPage.Navigation.PushAsync(new HomePage());
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(QuanoTra.Models.ResultMessage.Message), true);                      
                    }
                }
            }
            catch (Exception ex)
            {
                // The loading popup is popped when it is still open, then the error is shown.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.Message), true);
            }
        }
    }
}
