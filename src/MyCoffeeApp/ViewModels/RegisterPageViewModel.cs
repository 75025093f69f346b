/*
 * Backs the sign-up screen, where the phone number and a password pair with its confirmation are
 * validatable fields and each password entry has its own show or hide toggle and icon. The sign-up
 * command validates before registering. BtnRegister checks network access, sends the registration
 * with the app version and device info from preferences, then logs in with the same credentials.
 * Success stores the phone number and opens HomePage, and any failure replaces the loading popup
 * with an error. LoginCommand pops this page, going back to whatever page pushed it.
 */
using MvvmHelpers.Commands;
using MyCoffeeApp.Views;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MyCoffeeApp.ViewModels
{
   public class RegisterPageViewModel : BaseViewModel
    {
        private bool _isPasswordShow;
        private bool _isPasswordConfirmShow;
        public Validators.ValidatableObject<string> PhoneNumber
        {
            get => phoneNumber;
            set
            {
                if (Equals(PhoneNumber, value))
                    return;

                phoneNumber = value;

                // SignUpCommand is rebuilt on each read, so announcing it lets bindings fetch a
                // new instance when the field object is replaced.
                OnPropertyChanged(nameof(SignUpCommand));
                OnPropertyChanged(nameof(PhoneNumber));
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

                OnPropertyChanged(nameof(SignUpCommand));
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
                // Re-announces the icon and the toggle command so bindings pick up the new state.
                OnPropertyChanged(nameof(ShowHidePassIcon));
                OnPropertyChanged(nameof(ShowHidePaswoordTapCommand));
                OnPropertyChanged(nameof(IsPasswordShow));
                OnPropertyChanged("ShowHideIcon");
            }
        }
        public bool IsPasswordConfirmShow
        {
            get => _isPasswordConfirmShow;
            set
            {
                if (_isPasswordConfirmShow == value)
                    return;

                _isPasswordConfirmShow = value;
                // The confirm entry has its own flag, icon and command, independent of the
                // password entry.
                OnPropertyChanged(nameof(ShowHideConfirmIcon));
                OnPropertyChanged(nameof(ShowHideConfirmTapCommand));
                OnPropertyChanged(nameof(IsPasswordConfirmShow));
                OnPropertyChanged("ShowHideIcon");
            }
        }
        public string ShowHidePassIcon
        {
            get
            {
                if (IsPasswordShow == false)
                    return "HidePass.png";
                else
                    return "ShowPass.png";
            }
        }
        public string ShowHideConfirmIcon
        {
            get
            {
                // Same mapping as ShowHidePassIcon: false gives HidePass.png, true gives
                // ShowPass.png.
                if (IsPasswordConfirmShow == false)
                    return "HidePass.png";
                else
                    return "ShowPass.png";
            }
        }
        /// <summary>
        /// Uses MvvmHelpers.Commands.Command, unlike LoginViewModel's Xamarin.Forms Command; each
        /// read returns a new instance.
        /// </summary>
        public ICommand ShowHidePaswoordTapCommand => new MvvmHelpers.Commands.Command(() =>
        {
            IsPasswordShow = !IsPasswordShow;
        });

        public ICommand ShowHideConfirmTapCommand => new MvvmHelpers.Commands.Command(() =>
        {
            IsPasswordConfirmShow = !IsPasswordConfirmShow;
        });

        public ICommand SignUpCommand => new MvvmHelpers.Commands.Command(() =>
        {
            // An invalid form stops here; BtnRegister is reached only when both checks pass.
            if (AreFieldsValid())
            {
                BtnRegister();
            }
        });
        public ICommand LoginCommand => new MvvmHelpers.Commands.Command(async () =>
        {
            // Pops this page; when it was opened by the login screen's sign-up command, that
            // returns to the login page.
            await Application.Current.MainPage.Navigation.PopAsync();
        });
        /// <summary>
        /// Initializers run before the constructor body, so AddValidationRules finds these objects
        /// in place.
        /// </summary>
        Validators.ValidatableObject<string> phoneNumber = new Validators.ValidatableObject<string>();
        Validators.ValidatablePair<string> password = new Validators.ValidatablePair<string>();
        public RegisterPageViewModel()
        {
            // Both flags start at true, so both icons start as ShowPass.png.
            IsPasswordShow = true;
            IsPasswordConfirmShow = true;
            AddValidationRules();
        }

        public void AddValidationRules()
        {
            PhoneNumber.Validations.Add(new Validators.Rules.IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل رقم الهاتف" });
            // Same phone rules as the login screen: non-empty, with length bounds 8 and 11.
            PhoneNumber.Validations.Add(new Validators.Rules.IsLenghtValidRule<string> { ValidationMessage = "تأكد من تسجيل 11 رقم", MaximunLenght = 11, MinimunLenght = 8 });

            // Item1 is the password and Item2 the confirmation; Item1 is what is sent to the API.
            Password.Item1.Validations.Add(new Validators.Rules.IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل كلمة المرور" });
            Password.Item1.Validations.Add(new Validators.Rules.IsValidPasswordRule<string> { ValidationMessage = "كلمة المرور لا تقل عن 6 احرف" });
            Password.Item2.Validations.Add(new Validators.Rules.IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل تأكيد كلمة المرور" });
            // The match rule is added to the pair itself rather than to either entry.
            Password.Validations.Add(new Validators.Rules.MatchPairValidationRule<string> { ValidationMessage = "كلمتان المرور غير متطابقتين" });
            
        }
        private bool AreFieldsValid()
        {
            // Both are validated in separate statements, so both Validate calls always run even
            // when the first fails.
            var validPhoneNumber = PhoneNumber.Validate();
            var validPassword = Password.Validate();
            return   validPhoneNumber & validPassword;
        }
        /// <summary>
        /// This is async void, so no caller can observe its exceptions. The catch below shows them.
        /// </summary>
        private async void BtnRegister()
        {        
            try
            {
                var connected = Connectivity.NetworkAccess;
                // Anything other than full Internet access shows the offline error and skips the
                // request.
                if (connected != NetworkAccess.Internet)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }
                else
                {
                    // This loading popup is popped in each branch below, or in the catch.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage(), true);
                    MyCoffeeApp.Models.RegisterFatherModel model = new MyCoffeeApp.Models.RegisterFatherModel();
                    model.PhoneNumber = PhoneNumber.Value;
                    model.Password = Password.Item1.Value;
                    // A missing preference is sent as an empty string.
                    model.AppVersion = Preferences.Get("currentVersion", string.Empty).ToString(); 
                    model.MobileType = Preferences.Get("DeviInfo", string.Empty).ToString(); 
                    // Registration and the login after it both report failure as false, with the
                    // reason read from ResultMessage.Message.
                    var result = await Services.ApiService.RegisterUser(model);
                    if (result == true)
                    {
                        LoginModel loginModel = new LoginModel();
                        loginModel.PhoneNumber = PhoneNumber.Value;
                        loginModel.Password = Password.Item1.Value;
                        // Logs in with the same credentials right after registering, through the
                        // same API call LoginViewModel uses.
                        var loggedIn = await Services.ApiService.Login(loginModel);
                        if (loggedIn == true)
                        {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                           // SuccesPage is pushed after the loading popup is popped and is not
                           // popped in this method.
                           await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.SuccesPage(), true);
                            // Same preference key LoginViewModel sets after a login.
                            Preferences.Set("FatherFhone", PhoneNumber.Value);
                            // Pops the register page, then pushes HomePage on top of what was
                            // below it.
                            await Application.Current.MainPage.Navigation.PopAsync();
                           await Application.Current.MainPage.Navigation.PushAsync(new HomePage());                                                    
                    }
                    else
                        {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(QuanoTra.Models.ResultMessage.Message), true);
                    }
                }
                    else
                    {
                    // Registration refused: the same pop and error popup as a failed login.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(QuanoTra.Models.ResultMessage.Message), true);
                }
                   
            }
            }
            catch (Exception ex)
            {
                // Pops the topmost popup before showing the error.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.Message), true);
            }
        }
     
    }
}
