/*
 * Backs a profile screen that edits the stored phone number and changes the password. The
 * constructor fills the phone field from Preferences, decides whether sign-out is visible and
 * attaches validation rules. DetailCommand and UserCommand validate their own fields and then hand
 * off to BtnEdietDetail or BtnEdietUser. Each of those shows a loading popup, checks connectivity
 * and calls ApiService. It then swaps the loading popup for a message popup and, on success,
 * clears the stored userId and pushes LoginPage. Three show/hide flags drive the eye icons of the
 * password fields.
 */
using System;
using System.Windows.Input;
using MyCoffeeApp.Models;
using MyCoffeeApp.ViewModels;
using QuanoTra.Models;
using QuanoTra.ViewModel;
using MyCoffeeApp.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using MyCoffeeApp.Validators.Rules;
using MyCoffeeApp.Validators;
using MyCoffeeApp.Views.FPopup;
using Xamarin.Essentials;
using MyCoffeeApp.Views.Login;
using Xamarin.Forms.Internals;

namespace QuanoTra.ViewModel
{
    class ProfileViewModel : BaseViewModel
    {
        #region Properities
        public ValidatableObject<string> UserName
        {
            get => _UserName;
            set
            {
                // Equals checks against the current wrapper, so assigning the same instance again
                // raises no PropertyChanged.
                if (Equals(UserName, value)) return;
                _UserName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }
        /// <summary>
        /// Only Item1 gets a rule, and only Item1.Value is sent, as the request's Password.
        /// </summary>
        public ValidatablePair<string> OldPassword
        {
            get => _OldPassword;
            set
            {
                if (Equals(OldPassword, value)) return;
                _OldPassword = value;
                OnPropertyChanged(nameof(OldPassword));
            }
        }
        /// <summary>
        /// Item1 is the new password and Item2 its confirmation. Item2 is never sent; it only takes
        /// part in validation through the pair's match rule.
        /// </summary>
        public ValidatablePair<string> Password
        {
            get => _Password;
            set
            {
                if (Equals(Password, value)) return;
                _Password = value;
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
                // The icon is computed from this flag and has no setter of its own, so the icon
                // must be notified here or the bound image would not change.
                OnPropertyChanged(nameof(ShowHidePassIcon));
                OnPropertyChanged(nameof(IsPasswordShow));
                OnPropertyChanged("ShowHideIcon");
            }
        }
        /// <summary>
        /// Maps the flag to an image name; for example, true gives ShowPass.png and false gives
        /// HidePass.png.
        /// </summary>
        public string ShowHidePassIcon
        {
            get
            {
                if (IsPasswordShow)
                    return "ShowPass.png";
                else
                    return "HidePass.png";
            }
        }
        public Command LoadItemsCommand { get; }
        public ICommand ShowHidePaswoordTapCommand
        {
            get
            {
                // Every read of this property builds a new Command. Running it flips
                // IsPasswordShow, whose setter then refreshes the icon.
                return new Command(async () => { IsPasswordShow = !IsPasswordShow; });
            }
        }
        public bool IsOldPasswordShow
        {
            get => _isOldPasswordShow;
            set
            {
                if (_isOldPasswordShow == value)
                    return;
                _isOldPasswordShow = value;
                OnPropertyChanged(nameof(ShowHideoldIcon));
                OnPropertyChanged(nameof(IsOldPasswordShow));
            }
        }
        /// <summary>
        /// Same pattern as ShowHidePassIcon: IsOldPasswordShow's setter notifies this property
        /// whenever the flag changes.
        /// </summary>
        public string ShowHideoldIcon => IsOldPasswordShow ? "ShowPass.png" : "HidePass.png";
        public ICommand ShowHideOldTapCommand => new Command(() => { IsOldPasswordShow = !IsOldPasswordShow; });
        public bool IsPasswordConfirmShow
        {
            get => _isPasswordConfirmShow;
            set
            {
                if (_isPasswordConfirmShow == value)
                    return;
                _isPasswordConfirmShow = value;
                OnPropertyChanged(nameof(ShowHideConfirmIcon));
                OnPropertyChanged(nameof(IsPasswordConfirmShow));
            }
        }
        public string ShowHideConfirmIcon => IsPasswordConfirmShow ? "ShowPass.png" : "HidePass.png";
        public ICommand ShowHideConfirmTapCommand => new Command(() => { IsPasswordConfirmShow = !IsPasswordConfirmShow; });
        /// <summary>
        /// A plain auto-property, so setting it after construction raises no change notification.
        /// </summary>
        public bool DeletAccountVisible { get; set; } = true;
        public bool SignoutVisible
        {
            get => _SignoutVisible;
            set
            {
                if (_SignoutVisible == value)
                    return;
                _SignoutVisible = value;
                OnPropertyChanged(nameof(SignoutVisible));
            }
        }
        #endregion
       
        #region ----- private fields -----
        /// <summary>
        /// The wrappers are created with the instance, so the constructor and AddValidationRules
        /// can reach Value and Validations without null checks.
        /// </summary>
        private ValidatableObject<string> _UserName = new ValidatableObject<string>();
        private ValidatablePair<string> _OldPassword = new ValidatablePair<string>();
        private ValidatablePair<string> _Password = new ValidatablePair<string>();
        private bool _isPasswordShow;
        private bool _isOldPasswordShow;
        private bool _isPasswordConfirmShow;
        private bool _SignoutVisible;
        #endregion

        public ProfileViewModel()
        {
            // _isPasswordShow already defaults to false, so the setter returns at its equality
            // check and raises nothing here.
            IsPasswordShow = false;
            // Fills the phone field from the "FatherFhone" preference, or an empty string when
            // that key is absent.
            UserName.Value = Preferences.Get("FatherFhone", string.Empty);
            string signOut = Preferences.Get("SignOut", string.Empty);
            // Only the exact value "onedevice" hides sign-out. A missing key gives an empty
            // string, which takes the else branch and shows it.
            if (signOut == "onedevice")
            {
                SignoutVisible = false;
            }
            else
            {
                SignoutVisible = true;
            }
            // The rules are added after the prefill, and no validation runs yet; it happens only
            // when a command calls Validate.
            AddValidationRules();
        }

        #region ICommand
        /// <summary>
        /// Returns a fresh Command on each read. When UserName fails validation, BtnEdietDetail is
        /// not called. Because that method is async void, the command does not wait for it.
        /// </summary>
        public ICommand DetailCommand => new Command(async () =>
        {
          
            if (AreFieldsValidDetail())
            {
                BtnEdietDetail();
            }
        });
        public ICommand UserCommand => new Command(async () =>
        {
          
            if (AreFieldsValidUser())
            {
                BtnEdietUser();
            }
        });
        #endregion
     
        #region AddValidationRules
        /// <summary>
        /// Called once by the constructor. Each call appends the whole set of rules again.
        /// </summary>
        public void AddValidationRules()
        {
            UserName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل رقم الهاتف "});
            // The length rule gets the bounds MinimunLenght 8 and MaximunLenght 11.
            UserName.Validations.Add(new IsLenghtValidRule<string> {ValidationMessage = "يجب أن يتكون رقم الهاتف من 10 أرقام كحد أقصى و 8 أرقام كحد أدنى", MaximunLenght = 11 , MinimunLenght= 8 } );
            OldPassword.Item1.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل كلمة المرور (لا تقل عن اربعة ارقام او حروف("});
            Password.Item1.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل كلمة المرور (لا تقل عن اربعة ارقام او حروف(" });
           Password.Item2.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "تأكد من تسجيل تأكيد كلمة المرور" });
            // This rule sits on the pair itself, apart from the per-item rules, so a mismatch
            // between Item1 and Item2 is reported by Password.Validate.
            Password.Validations.Add(new MatchPairValidationRule<string> { ValidationMessage = "كلمة المرور وتأكيد كلمة المرور غير متطابقين" });
        }
        #endregion

        #region Validation
        private bool AreFieldsValidDetail()
        {
            return UserName.Validate();
        }
        private bool AreFieldsValidUser()
        {
            // Both Validate calls run before the results are combined, so one tap shows the errors
            // of both fields. Writing && directly on the calls would skip the second whenever the
            // first fails.
            bool isOLDPasswordValid = OldPassword.Validate();
            bool isPasswordValid = Password.Validate();
            return  isOLDPasswordValid && isPasswordValid ;
        }

        
        #endregion

        #region OnClick
        /// <summary>
        /// Flow: loading popup, then the connectivity check, then ApiService.EdietProfile. On every
        /// outcome, including an exception, the loading popup is popped and replaced by a message
        /// popup.
        /// </summary>
        async void BtnEdietDetail()
        {

            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                // The same UserName value fills both PhoneNumber and FatherPhoneNumber.
                TblApplicationUser user = new TblApplicationUser()
                {
                    PhoneNumber = UserName.Value,
                    FatherPhoneNumber = UserName.Value,
                };
                if (await ChekNetWorkConnection())
                {
                    var SetEdietProfile = await ApiService.EdietProfile(user);
                   
                    if (SetEdietProfile)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تم الحفظ بنجاح"));
                        // The stored userId is cleared before LoginPage is pushed.
                        Preferences.Set("userId", string.Empty);
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                    }
                    else
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        // On a false result, the text shown comes from ResultMessage.Message.
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ResultMessage.Message));

                    }
                         
                }
                else
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"));
                }

            }
            catch (Exception ex)
            {
                // The pop here removes whichever popup is on top, normally the loading popup
                // pushed at the start of the try block.
                await PopupNavigation.Instance.PopAsync(true);
                // Shows the full exception text, stack trace included, to the user.
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.ToString()));
            }
        }
        /// <summary>
        /// Follows the same popup, network and navigation sequence as BtnEdietDetail, but calls
        /// ApiService.EdietPassword.
        /// </summary>
        async void BtnEdietUser()
        {

            try
            {
                await PopupNavigation.Instance.PushAsync(new LoadingPopupPage());
                // The old password goes in Password and the new one in NewPassword. The
                // confirmation value is not sent.
                TblApplicationUser user = new TblApplicationUser()
                {
                    Password = OldPassword.Item1.Value,
                    NewPassword = Password.Item1.Value,
                };
                // Without a connection, no API call is made and only the loading popup is swapped
                // for a message.
                if (await ChekNetWorkConnection())
                {
                    var SetEdietPassword = await ApiService.EdietPassword(user);

                    if (SetEdietPassword)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تم الحفظ بنجاح"));
                        // Clearing userId and pushing LoginPage after a successful change means
                        // the user must sign in again.
                        Preferences.Set("userId", string.Empty);
                        await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new LoginPage());
                    }
                   
                    else
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ResultMessage.Message));

                    }

                }
                else
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"));
                }

            }
            catch (Exception ex)
            {
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ErrorMessagePage(ex.ToString()));
            }
        }

        #endregion

    }
   /// <summary>
   /// A plain holder for a tab's display name in TabName.
   /// </summary>
   public  class TabProfile
    {
        public string TabName { get; set; }
    }
}
