/*
 * Backs the home screen. RefreshCommand runs Refresh, which awaits ChekActive to fetch the user
 * profile through ApiService and branches on its Message text. For each of three fixed Message
 * texts it either clears the stored user and returns to LoginPage, opens an update link for the
 * platform, or signs out and returns to LoginPage. Any other reply stores the profile settings in
 * Preferences, rebuilds StudentItems from the student rows when SettingScreen is "1", and starts
 * three concurrent loads that fill the notification and chat counters. Tapping a student opens its
 * report page behind a loading popup, and every bindable property skips notification when the new
 * value equals the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using MyCoffeeApp;
using MyCoffeeApp.Models;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using MyCoffeeApp.Services;
using QuanoTra.Views.FMain;
using MyCoffeeApp.Views.Login;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using QuanoTra.Views.FChat;
using Microsoft.AspNetCore.SignalR.Client;
using Xamarin.CommunityToolkit.ObjectModel;

namespace ShoppingCarts.ViewModels
{
    /// <summary>
    /// Relies on BaseViewModel for IsBusy and for the SetProperty and OnPropertyChanged helpers
    /// used by the bindable properties.
    /// </summary>
    public class HomePageViewModel : BaseViewModel
    {
        private ObservableCollection<TblFatherStudentGroup> studentItems;
        /// <summary>
        /// Holds one entry per distinct FatherStudentName and is rebuilt in place by ChekActive.
        /// The setter compares by reference, so assigning the same collection again raises no
        /// PropertyChanged.
        /// </summary>
        public ObservableCollection<TblFatherStudentGroup> StudentItems
        {
            get => studentItems;
            set
            {
                if (Equals(StudentItems, value))
                {
                    return;
                }

                studentItems = value;
                OnPropertyChanged(nameof(StudentItems));
            }
        }
        /// <summary>
        /// Bound to a tap on a student entry and passes the tapped item to OnItemSelected.
        /// </summary>
        public Command<TblFatherStudentGroup> StudentItemsTapped { get; }
        public AsyncCommand RefreshItemsCommand { get; }

        public string _CountNotification;
        /// <summary>
        /// Held as text. LoadeNotifaication copies the server's NotifyCount into it unchanged, and
        /// ChekActive resets it to "0" before each profile fetch.
        /// </summary>
        public string CountNotification
        {
            get => _CountNotification;
            set
            {
                if (string.Equals(_CountNotification, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty<string>(ref _CountNotification, value, nameof(CountNotification));
            }
        }
        public string _CountChatGroup;
        /// <summary>
        /// Set to the number of items returned by GetnewChatStageNotification, written as text; it
        /// stays "0" if that request throws.
        /// </summary>
        public string CountChatGroup
        {
            get => _CountChatGroup;
            set
            {
                if (string.Equals(_CountChatGroup, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty<string>(ref _CountChatGroup, value, nameof(CountChatGroup));
            }
        }
        public string _CountChat;
        /// <summary>
        /// Set to the number of items returned by GetnewChatNotification, written as text.
        /// </summary>
        public string CountChat
        {
            get => _CountChat;
            set
            {
                if (string.Equals(_CountChat, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty<string>(ref _CountChat, value, nameof(CountChat));
            }
        }

        HubConnection hubConnection;

        private bool _isConnected;
        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }

            set
            {
                if (_isConnected == value)
                {
                    return;
                }

                _isConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        private bool _isenable;
        public bool IsEnable
        {
            get
            {
                return _isenable;
            }

            set
            {
                if (_isenable == value)
                {
                    return;
                }

                _isenable = value;
                OnPropertyChanged("IsEnable");
            }
        }

        private int _CountFreeExam;
        public int CountFreeExam
        {
            get
            {
                return _CountFreeExam;
            }

            set
            {
                if (_CountFreeExam == value)
                {
                    return;
                }

                _CountFreeExam = value;
                OnPropertyChanged("CountFreeExam");
            }
        }
        private int _CountFreeVideo;
        public int CountFreeVideo
        {
            get
            {
                return _CountFreeVideo;
            }

            set
            {
                if (_CountFreeVideo == value)
                {
                    return;
                }

                _CountFreeVideo = value;
                OnPropertyChanged("CountFreeVideo");
            }
        }

        private string _chatmessage;
        public string ChatMessage
        {
            get => _chatmessage;
            set
            {
                if (string.Equals(_chatmessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _chatmessage = value;
                OnPropertyChanged(nameof(ChatMessage));
            }
        }

        private string _notifaimessage;
        /// <summary>
        /// Holds the NotifyMessage of the last item returned by GetnewNotification.
        /// </summary>
        public string NotifaiMessage
        {
            get => _notifaimessage;
            set
            {
                if (string.Equals(_notifaimessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _notifaimessage = value;
                OnPropertyChanged(nameof(NotifaiMessage));
            }
        }
        private bool _SignoutVisible;
        public bool SignoutVisible
        {
            get
            {
                return _SignoutVisible;
            }

            set
            {
                if (_SignoutVisible == value)
                {
                    return;
                }

                _SignoutVisible = value;
                OnPropertyChanged(nameof(SignoutVisible));
            }
        }

        private ObservableRangeCollection<CaruselMain> items;

        /// <summary>
        /// Carousel images, seeded with three local files in the constructor and not changed
        /// elsewhere in this class.
        /// </summary>
        public ObservableRangeCollection<CaruselMain> Items
        {
            get => items;
            set
            {
                if (Equals(Items, value))
                {
                    return;
                }

                SetProperty(ref items, value, nameof(Items));
            }
        }

        private int position;

        public int Position
        {
            get => position;
            set
            {
                if (position == value)
                {
                    return;
                }
                SetProperty(ref position, value, nameof(Position));
            }
        }

        private string _Advice;
        public string Advice
        {
            get => _Advice;
            set
            {
                if (string.Equals(_Advice, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _Advice, value, nameof(Advice));
            }
        }
        private string _firstName;
        public string FirstNam
        {
            get => _firstName;
            set
            {
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _firstName, value, nameof(FirstNam));
            }
        }
        private bool _isvisible;
        public bool isvisible
        {
            get
            {
                return _isvisible;
            }

            set
            {
                if (_isvisible == value)
                {
                    return;
                }

                SetProperty(ref _isvisible, value, nameof(isvisible));
            }
        }
        private bool _IsvisibleGroub2;
        public bool IsvisibleGroub2
        {
            get
            {
                return _IsvisibleGroub2;
            }

            set
            {
                if (_IsvisibleGroub2 == value)
                {
                    return;
                }

                SetProperty(ref _IsvisibleGroub2, value, nameof(IsvisibleGroub2));
            }
        }
        private bool _IsvisibleHomePage;
        public bool IsvisibleHomePage
        {
            get
            {
                return _IsvisibleHomePage;
            }

            set
            {
                if (_IsvisibleHomePage == value)
                {
                    return;
                }

                SetProperty(ref _IsvisibleHomePage, value, nameof(IsvisibleHomePage));
            }
        }
        public AsyncCommand RefreshCommand { get; }

        public HomePageViewModel()
        {
            StudentItems = new ObservableCollection<TblFatherStudentGroup>();
            StudentItemsTapped = new Command<TblFatherStudentGroup>(OnItemSelected);
            Items = new ObservableRangeCollection<CaruselMain>()
            {

                new CaruselMain{ ImageUrl = "Carosal1.jpg"},
                new CaruselMain{ ImageUrl = "Carosal2.jpg"},
                new CaruselMain{ ImageUrl = "Carosal3.jpg"}

            };

            // The constructor fetches no data, so the page stays empty until RefreshCommand runs.
            RefreshCommand = new AsyncCommand(Refresh);
            // Both sections start hidden, and only ChekActive turns them on.
            IsvisibleGroub2 = false;
            IsvisibleHomePage = false;
        }
        async Task Refresh()
        {
            // ChekActive is awaited, so IsBusy stays set until the profile and the children have
            // loaded; ChekActive also clears it in its finally block.
            if (!IsBusy)
            {
                IsBusy = true;
            }
            await ChekActive();
            IsBusy = false;
        }

        private async Task ChekActive()
        {
            try
            {


                // The counters go back to "0" first, so a failed or skipped notification load
                // shows zero rather than the previous count.
                this.CountNotification = "0"; this.CountChatGroup = "0"; this.CountChat = "0";

                // The reply is classified only by its Message text, compared exactly against three
                // fixed strings. A null reply throws here and ends in the catch block.
                TblApplicationUser tblApplicationUser = await ApiService.GetProfile();
                if (tblApplicationUser.Message == "هذا الحساب غير موجود")
                {
                    // Clearing userId drops the stored login before the app is sent back to
                    // LoginPage. Startpage is called only when Application.Current is the App
                    // type.
                    Preferences.Set("userId", string.Empty);
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("عفوا , هذا الحساب غير موجود"));
                    App.curintmainpage = new LoginPage();
                    if (Application.Current is App myapp) myapp.Startpage();
                }
                else if (tblApplicationUser.Message == "تأكد من تحديث التطبيق")
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("عفوا ,تأكد من تحديث التطبيق"));

                    // The order of tests matters. Huawei devices run Android, so the manufacturer
                    // test must come before the Android test for them to get UpdateAppGallery.
                    // This branch neither signs out nor changes the main page.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await Launcher.OpenAsync(tblApplicationUser.UpdateAppStore);
                    }
                    else if (DeviceInfo.Manufacturer == "HUAWEI")
                    {
                        await Launcher.OpenAsync(tblApplicationUser.UpdateAppGallery);

                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        await Launcher.OpenAsync(tblApplicationUser.UpdateGooglePlay);
                    }

                }
                else if (tblApplicationUser.Message == "تأكد من نوع التليفون")
                {
                    // Returns to LoginPage only when SignOut reports success. On false, nothing is
                    // shown and the home page stays.
                    if (await ApiService.SignOut())
                    {
                        await PopupNavigation.Instance.PushAsync(new ErrorMessagePage("عفوا ,تأكد من نوع التليفون"));

                        App.curintmainpage = new LoginPage();
                        if (Application.Current is App myapp) myapp.Startpage();
                    }

                }
                else
                {
                    // Every profile setting is written to Preferences on each successful fetch,
                    // overwriting the earlier values.
                    Preferences.Set("SignOut", tblApplicationUser.SignOut);
                    Preferences.Set("SettingScreen", tblApplicationUser.SettingScreen);
                    Preferences.Set("Active", tblApplicationUser.Active);
                    Preferences.Set("StudentCenter", tblApplicationUser.StudentCenter);
                    Preferences.Set("SettingActiveExamFree", tblApplicationUser.SettingActiveExamFree);
                    Preferences.Set("SettingActiveLectureFree", tblApplicationUser.SettingActiveLectureFree);
                    Preferences.Set("SettingActiveBankQuestionFree", tblApplicationUser.SettingActiveBankQuestionFree);
                    Preferences.Set("SettingBankQuestion", tblApplicationUser.SettingBankQuestion);
                    Preferences.Set("SettingNoteBook", tblApplicationUser.SettingNoteBook);
                    Preferences.Set("SettingNoteBookOpen", tblApplicationUser.SettingNoteBookOpen);

                    // SettingScreen is compared as the text "1". Any other value leaves
                    // IsvisibleHomePage and StudentItems as the previous refresh left them.
                    if (tblApplicationUser.SettingScreen == "1")
                    {
                        IsvisibleHomePage = true;
                        // Tracks the names already added. Entries are keyed by FatherStudentName
                        // alone, so rows whose names are equal merge into one entry.
                        List<string> addedNames = new List<string>();

                        // Cleared in place rather than replaced, so the bound view keeps the same
                        // collection instance.
                        StudentItems.Clear();
                        // Reset once before the rows, so after the loop it tells whether any child
                        // has a second group.
                        IsvisibleGroub2 = false;

                        foreach (var item in await ApiService.GetStudentData())
                        {

                            // A repeated name only fills FatherStudentGroupName2 of the first
                            // entry. Rows (A, G1) and (A, G2) give one entry with
                            // FatherStudentGroupName G1 and FatherStudentGroupName2 G2. A third
                            // row (A, G3) would overwrite G2 with G3.
                            if (addedNames.Contains(item.FatherStudentName))
                            {
                                // FirstOrDefault finds a match here, because every name in
                                // addedNames was added to StudentItems in the same pass.
                                var existingItem = StudentItems.FirstOrDefault(o => o.FatherStudentName == item.FatherStudentName);
                                existingItem.FatherStudentGroupName2 = item.FatherStudentGroupName;
                                IsvisibleGroub2 = true;
                            }
                            else
                            {
                                // A new object is filled from the row field by field, so the row
                                // object itself is not stored in StudentItems.
                                StudentItems.Add(new TblFatherStudentGroup
                                {
                                    FatherStudentGroupArchive = item.FatherStudentGroupArchive,
                                    FatherStudentGroupArchiveDate = item.FatherStudentGroupArchiveDate,
                                    FatherStudentGroupArchiveNote = item.FatherStudentGroupArchiveNote,
                                    FatherStudentGroupID = item.FatherStudentGroupID,
                                    FatherStudentGroupName = item.FatherStudentGroupName,
                                    FatherStudentGroupVisible = item.FatherStudentGroupVisible,
                                    FatherStudentName = item.FatherStudentName,
                                    FatherStudentStageName = item.FatherStudentStageName,
                                    FatherSubjectID = item.FatherSubjectID,
                                    Message = item.Message,
                                    StudentGroupID = item.StudentGroupID,
                                    StudentID = item.StudentID,
                                    FatherStudentGroupName2 = item.FatherStudentGroupName2,
                                    StageID = item.StageID
                                });
                                addedNames.Add(item.FatherStudentName);
                            }
                        }
                        addedNames = null;


                    }


                    // Notifications load only for a normal account, after the student list. The
                    // calls are not awaited.
                    this.LoadeNotifaication();
                    // These loads are async void. They run concurrently, ChekActive returns before
                    // they finish, and its finally block clears IsBusy while the counters may
                    // still be loading.
                    this.LoadeChatNotifaication();
                    this.LoadeChatStageNotifaication();


                }

                tblApplicationUser = null;



            }
            catch
            {
                // An exception anywhere, including a null student list, ends the refresh silently
                // and keeps whatever partial StudentItems was built.
                IsBusy = false;
            }
            finally { this.IsBusy = false; }
        }

        /// <summary>
        /// Runs as async void through the Command's Action delegate, so nothing awaits it and
        /// nothing here catches its exceptions.
        /// </summary>
        private async void OnItemSelected(TblFatherStudentGroup item)
        {
            if (item == null)
                return;

            // The loading popup covers the push of ReportPage, which gets the entry's StudentID
            // and StageID. The popup is popped once the push completes.
            await PopupNavigation.Instance.PushAsync(new LoadingPopupPage(), true);

            await Application.Current.MainPage.Navigation.PushAsync(new ReportPage(item.StudentID, item.StageID));

            await PopupNavigation.Instance.PopAsync(true);
        }

        public async void LoadeNotifaication()
        {
            try
            {
                // With several items, each one overwrites the one before, so the last item's count
                // and message remain. An empty list leaves the "0" set by ChekActive.
                foreach (var item in await ApiService.GetnewNotification())
                {
                    this.CountNotification = item.NotifyCount;

                    this.NotifaiMessage = item.NotifyMessage;
                }
            }
            catch (Exception)
            {

            }
        }

        public async void LoadeChatNotifaication()
        {
            // Each listed message is one unread message; the request returns an empty list on errors.
            this.CountChat = (await ApiService.GetnewChatNotification()).Count.ToString();
        }
        public async void LoadeChatStageNotifaication()
        {
            try
            {
                // Only the item count is used. An exception leaves the counter at "0".
                this.CountChatGroup = (await ApiService.GetnewChatStageNotification()).Count.ToString();
            }
            catch (Exception)
            {

            }
        }

    }
}
