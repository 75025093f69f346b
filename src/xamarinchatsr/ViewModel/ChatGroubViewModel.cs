/*
 * Drives a group chat screen over a SignalR hub. The constructor loads the stored history from
 * ApiService.GetStageChat into Messages and registers a "RecieveAll" handler that appends each
 * broadcast message on the main thread. Connect starts the hub and invokes "JoinChat" with
 * UserName, guarded by IsConnected, while Disconnect invokes "LeaveChat" and stops it. Sending
 * text, images or PDFs first saves or uploads through ApiService and then broadcasts through
 * "StageSendAll"; Messages grows only in GetLoade and the hub handler, never directly from a send.
 * Tapping or selecting a message offers to delete it, and Connect, GetLoade and the send methods
 * catch exceptions and show them in popups or alerts.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Microsoft.AspNetCore.SignalR.Client;
using xamarinchatsr.Models;
using MyCoffeeApp.Services;

using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Net.Http.Headers;
using MyCoffeeApp.ViewModels;

namespace xamarinchatsr.ViewModel
{
    /// <summary>
    /// Inherits OnPropertyChanged, SetProperty, DisplayAlert and ChekNetWorkConnection from
    /// BaseViewModel; every network step here first awaits ChekNetWorkConnection and shows a popup
    /// when it returns false.
    /// </summary>
    public class ChatGroubViewModel : BaseViewModel
    {
        string _message;
        string _audio;

        ObservableCollection<TblChatStage> _messages;
        bool _isConnected;

        Color _Colour;
        /// <summary>
        /// Built once in the constructor and reused by every Connect and Disconnect, so the same
        /// connection object is stopped and started again rather than replaced.
        /// </summary>
        HubConnection hubConnection;

        /// <summary>
        /// Bound message text. Like the other setters here, it raises PropertyChanged only when the
        /// value really changes (ordinal comparison for strings), so assigning the same text twice
        /// notifies once.
        /// </summary>
        public string ChatMessage
        {
            get => _message;
            set
            {
                if (System.String.Equals(_message, value, StringComparison.Ordinal))
                    return;
                _message = value;
                OnPropertyChanged(nameof(ChatMessage));
            }
        }
        public Color Colour
        {
            get => _Colour;
            set
            {
                if (_Colour == value)
                    return;
                _Colour = value;
                OnPropertyChanged(nameof(Colour));

            }
        }
        /// <summary>
        /// Copied into each saved text message as ChatAudio; this class itself never assigns it.
        /// </summary>
        public string ChatAudio
        {
            get => _audio;
            set
            {
                if (System.String.Equals(_audio, value, StringComparison.Ordinal))
                    return;
                _audio = value;
                OnPropertyChanged(nameof(ChatAudio));
            }
        }

        /// <summary>
        /// async void so a page can call it without awaiting; Connect catches its own exceptions,
        /// so none escape from here.
        /// </summary>
        internal async void OnAppearing()
        {
            await Connect();
        }

        /// <summary>
        /// The setter compares the new collection with the current one, so assigning the same
        /// instance raises no notification.
        /// </summary>
        public ObservableCollection<TblChatStage> Messages
        {
            get { return _messages; }
            set
            {
                if (object.Equals(Messages, value))
                    return;
                _messages = value;
                OnPropertyChanged(nameof(Messages));
            }
        }

        /// <summary>
        /// IsConnected becomes true only after both StartAsync and JoinChat succeed. It is reset on
        /// failure, after Disconnect and when the connection closes.
        /// </summary>
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value)
                    return;
                _isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>
        /// Created once in the constructor; each wraps an async method in a lambda so the command
        /// does not wait for it to finish.
        /// </summary>
        public Command SendMessageCommand { get; }
        public Command ConnectCommand { get; }
        public Command DisconnectCommand { get; }
        public Command RecordFileCommand { get; }
        public Command AttachFileCommand { get; }
        public Command AttachFilePdfCommand { get; }
        string _displayname;
        /// <summary>
        /// Read from the "userName" preference and passed to JoinChat and LeaveChat; an absent
        /// preference gives an empty string.
        /// </summary>
        public string UserName
        {
            get => _displayname;
            set
            {
                if (String.Equals(_displayname, value, StringComparison.Ordinal))
                    return;
                _displayname = value;
                OnPropertyChanged(nameof(UserName));
            }
        }
        bool _isLoading;
        /// <summary>
        /// True while GetLoade, SendMessage or RecordAudio runs; each resets it in a finally block,
        /// so an exception cannot leave it stuck at true.
        /// </summary>
        public bool IsLoading {
            get => _isLoading;
            set
            {
                if (_isLoading == value)
                    return;
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        bool _isvisible;
        /// <summary>
        /// Set from SettingChatStage of the loaded history items; see GetLoade for how the last
        /// item decides it.
        /// </summary>
        public bool IsVisible
        {
            get => _isvisible;
            set
            {
                if (_isvisible == value)
                    return;
                _isvisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
        bool _BtnIsVisible;
        /// <summary>
        /// Toggled by OpenBtnCommand and set back to false after a successful image or PDF upload.
        /// </summary>
        public bool BtnIsVisible
        {
            get => _BtnIsVisible;
            set
            {
                if (_BtnIsVisible == value)
                    return;
                _BtnIsVisible = value;
                OnPropertyChanged(nameof(BtnIsVisible));
            }
        }
        /// <summary>
        /// Messages is created before GetLoade runs, because GetLoade clears it at once.
        /// </summary>
        public ChatGroubViewModel()
        {
            try
            {
                Colour = Color.White;
                Messages = new ObservableCollection<TblChatStage>();

                // Tapping an item goes through the same confirm-and-delete path as setting
                // SelectedChat.
                ItemTapped = new Command<TblChatStage>(OnChatSelected);
                UserName = Preferences.Get("userName", string.Empty);
                SendMessageCommand = new Command(async () => await SendMessage(ChatMessage));
                ConnectCommand = new Command(async () => await Connect());
                DisconnectCommand = new Command(async () => await Disconnect());
                RecordFileCommand = new Command(async () => await RecordAudio());
                AttachFileCommand = new Command(async () => await AttachFile());
                AttachFilePdfCommand = new Command(async () => await AttachFilePdf());
                BtnIsVisible = false;
                // Called without await: it runs until its first await, then the constructor goes
                // on to build the hub; its own catch reports its errors.
                GetLoade();
               
                IsConnected = false;
                // Only built here, not started; Connect starts it, so a broadcast is not received
                // before Connect has run.
                hubConnection = new HubConnectionBuilder().WithUrl(AppDetail.ChatHubUrl).Build();
                // A dropped or stopped connection clears the flag, so the next Connect starts it again.
                hubConnection.Closed += (error) => { IsConnected = false; return Task.CompletedTask; };
                // A single TblChatStage with default values, created once and passed to
                // ApiService.ReadStageMessage for every received message.
                var chat = new TblChatStage();
                // The eight type arguments follow the order StageSendAll is invoked with in this
                // class: id, name, image, text, type, url, date, teacher flag. The body is
                // marshalled to the main thread because Messages is bound to the UI.
                hubConnection.On<int, string,string,string,string,string, DateTime, bool>("RecieveAll", (id,userName, userimage, message,messagetype, chaturl, Date, TeacherMessage) => Device.BeginInvokeOnMainThread(() =>
                {
                  
                       // Same mapping as GetLoade: type "pdf" shows "pdf.png", type "image" shows
                       // the chat url itself, and any other type, such as "text", leaves the image
                       // empty.
                       var   chatImage = "";
                            if (messagetype == "pdf")
                            {
                                chatImage = "pdf.png";
                            }
                            else if (messagetype == "image")
                            {
                                chatImage = chaturl;
                            }
                     
                    // New messages are appended at the end, after which "ScrollToEnd" is published
                    // on MessagingCenter for any subscriber.
                    Messages.Add(new TblChatStage { ChatStageID = id, UserName = userName, UserImage= userimage, ChatMessage = message, MessageType=messagetype,ChatUrl=chaturl,  ChatImage = chatImage, TeacherMessage = TeacherMessage, ChatDate = Date });
                    ApiService.ReadStageMessage(chat);
                    MessagingCenter.Send<ChatGroubViewModel>(this, "ScrollToEnd");

                }));

            }
            catch (Exception ex)
            {
                // Any failure while setting up the commands or the hub is shown in an error popup
                // together with the exception text.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex.ToString()));
            }
        }
        /// <summary>
        /// Rebuilds Messages from the server history: sets IsLoading, clears the list, checks the
        /// network, copies each item with its user's name and image and a derived ChatImage, then
        /// calls ReadStageMessage once and publishes "ScrollToEnd". Offline, the list stays cleared
        /// and a popup is shown.
        /// </summary>
        public async Task GetLoade()
        {
            try
            {

                IsLoading = true;
                Messages.Clear();
                if (await ChekNetWorkConnection())
                {
                    foreach (var item in await ApiService.GetStageChat())
                    {
                        // Each item overwrites IsVisible, so the last item decides it: items with
                        // "true" then "false" give false. The match is exact, so "True" also gives
                        // false, and an empty history leaves the previous value.
                        if (item.SettingChatStage == "true")
                        {
                            IsVisible = true;
                        }
                        else { IsVisible = false; }

                        var chatImage ="";
                        if (item.MessageType == "pdf")
                        {
                            chatImage = "pdf.png";
                        }
                        else if (item.MessageType == "image")
                        {
                            chatImage = item.ChatUrl;
                        }
                     
                        // Name and image come from the nested TblApplicationUser; if it is null
                        // the access throws, the catch shows the error, and items already added
                        // stay in the list.
                        Messages.Add(new TblChatStage
                        {
                            ChatStageID = item.ChatStageID,
                            UserName = item.TblApplicationUser.FullName,
                            UserImage= item.TblApplicationUser.ImageUrl,
                            ChatMessage = item.ChatMessage,
                            MessageType = item.MessageType,
                            TeacherMessage = item.TeacherMessage,
                            ChatDate = item.ChatDate,
                            SettingChatStage= item.SettingChatStage,
                            ChatUrl=item.ChatUrl,
                            ChatImage=chatImage,
                        });
                    }
                    // Called once after the loop with a new TblChatStage, not once per item.
                    await ApiService.ReadStageMessage(new TblChatStage());
                    MessagingCenter.Send<ChatGroubViewModel>(this, "ScrollToEnd");
                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));
                }
            }
            catch (Exception ex)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.ToString()));
            }
            finally
            {
                // Runs on every path, including the offline popup and the catch.
                IsLoading = false;
            }

        }
        /// <summary>
        /// Because of the IsConnected guard, repeated calls from OnAppearing, ConnectCommand or the
        /// retries in SendMessage and RecordAudio do nothing once joined. Offline, a popup is shown
        /// and the flag stays false.
        /// </summary>
        public async Task Connect()
        {
            try
            {
                if(!IsConnected)
                {
                    if (await ChekNetWorkConnection())
                    {
                        // A connection left started by a failed join is not started again.
                        if (hubConnection.State == HubConnectionState.Disconnected)
                            await hubConnection.StartAsync();
                        // The flag is set only after JoinChat returns; if JoinChat throws, the
                        // catch clears it and the next call joins again on the already started
                        // connection.
                        await hubConnection.InvokeAsync("JoinChat", UserName);
                        IsConnected = true;

                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));
                    }
                }
             

            }
            catch (Exception ex)
            {
                // Resetting the flag lets the next Connect call try again.
                IsConnected = false;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("1تعذر الاتصال بالانترنت"+ ex.ToString()));
            }
        }

        /// <summary>
        /// Saves the typed text, then broadcasts it with the id the server returned. A blank
        /// message of spaces passes the empty check and is sent; only null or "" is ignored.
        /// </summary>
        async Task SendMessage(string message)
        {

            if (string.IsNullOrEmpty(ChatMessage))
                return;
            IsLoading = true;
            try
            {
                if (await ChekNetWorkConnection())
                {
                    // The record carries the stage from AppDetail.StageID and the sender from the
                    // "userId" preference; ChatUrl is empty and MessageType is "text".
                    var chat = new TblChatStage()
                    {

                        ChatUrl = "",
                        ChatAudio = ChatAudio,
                        StageID= AppDetail.StageID,
                        MessageType = "text",
                        TeacherMessage = false,
                        FromID = Preferences.Get("userId", string.Empty),
                        ChatMessage = message,

                    };
                    var response = await ApiService.SaveMessage(chat);
                    if (response)
                    {
                        // The new id is parsed from ResultMessage.Message after a successful save;
                        // a value that is not an integer makes int.Parse throw, which lands in the
                        // catch, shows a popup and tries Connect.
                        int id = int.Parse(QuanoTra.Models.ResultMessage.Message);
                        chat.ChatStageID = id;
                        // The name and image come from the "FullNam" and "ProfilImage"
                        // preferences, the date is the device's local DateTime.Now, and the
                        // teacher flag is false.
                        await hubConnection.InvokeAsync("StageSendAll", id,Preferences.Get("FullNam", string.Empty), Preferences.Get("ProfilImage", string.Empty), message, "text", "", DateTime.Now, false);
                        MessagingCenter.Send<ChatGroubViewModel>(this, "ScrollToEnd");

                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" +QuanoTra.Models.ResultMessage.Message));
                    }
                    // Cleared after either save outcome once the network check passed; offline,
                    // the text is kept so the user can send again.
                    ChatMessage = string.Empty;
                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown, then a reconnect is tried. The finally block below still
                // resets IsLoading.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex.Message));
                await Connect();

            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Has no catch, so a failure in LeaveChat or StopAsync goes to the caller, and IsConnected
        /// is then not cleared here.
        /// </summary>
        public async Task Disconnect()
        {

            // LeaveChat needs a started connection; one that never started or has dropped is
            // only stopped.
            if (hubConnection.State == HubConnectionState.Connected)
                await hubConnection.InvokeAsync("LeaveChat", UserName);
            await hubConnection.StopAsync();
            // Clearing the flag lets the next Connect join again; the Closed handler also clears
            // it when StopAsync closes the connection.
            IsConnected = false;

        }

        /// <summary>
        /// Reloads UserName from the "userName" preference; the overwrite argument is not read.
        /// </summary>
        public async Task CreateUsername(bool overwrite = false)
        {


            UserName = Preferences.Get("userName", string.Empty);


        }
        /// <summary>
        /// Lets the user pick an image, uploads it as a multipart "file" part, then broadcasts an
        /// image message. A cancelled picker returns null and the method ends with no popup.
        /// </summary>
        async Task AttachFile()
        {
            try
            {

                var pickResult = await FilePicker.PickAsync(new PickOptions
                {
                    FileTypes = FilePickerFileType.Images,
                    PickerTitle = "اختر الصورة"
                });
                if (pickResult == null)
                {
                    return;
                }
                if (await ChekNetWorkConnection())
                {

                    // The loading popup is pushed before the upload and popped on both the success
                    // and the failure branch, before anything else is shown.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage());
                    // With a using declaration the content and its file stream are disposed when
                    // the method returns.
                    using var content = new MultipartFormDataContent
                                          {
                                            {
                                                new StreamContent(await pickResult.OpenReadAsync()),
                                                "file",
                                                pickResult.FileName
                                            }
                                           };
                    var response = await ApiService.UploadStageChat(content);
                    if (response)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        // The broadcast has empty text and type "image" and takes its id and url
                        // from AppDetail.ChatStageID and AppDetail.ChatUrl, not from the upload
                        // result; receivers show that url as the image.
                        await hubConnection.InvokeAsync("StageSendAll", AppDetail.ChatStageID, Preferences.Get("FullNam", string.Empty), Preferences.Get("ProfilImage", string.Empty), "", "image", AppDetail.ChatUrl, DateTime.Now, false);
                        MessagingCenter.Send<ChatGroubViewModel>(this, "ScrollToEnd");
                        BtnIsVisible = false;
                    }
                    else {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("لم يتم ارسال الصورة"));
                    }
                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));

                }

            }
            catch (Exception ex)
            {
                // The loading popup may already be closed, or never opened.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                await DisplayAlert("خطأ", ex?.ToString(), "ok");
            }
        }
        /// <summary>
        /// Same flow as AttachFile, but the picker allows only PDF files and the broadcast type is
        /// "pdf", so receivers show "pdf.png" instead of the url.
        /// </summary>
        async Task AttachFilePdf()

        {
            try
            {

                var pickResult = await FilePicker.PickAsync(new PickOptions
                {
                    FileTypes = FilePickerFileType.Pdf,
                    PickerTitle = "اختر الملف"
                });
                if (pickResult == null)
                {
                    return;
                }
                if (await ChekNetWorkConnection())
                {

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.LoadingPopupPage());
                    using var content = new MultipartFormDataContent
                                          {
                                            {
                                                new StreamContent(await pickResult.OpenReadAsync()),
                                                "file",
                                                pickResult.FileName
                                            }
                                           };
                    var response = await ApiService.UploadStageChat(content);
                    if (response)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        // Like the image broadcast, id and url are read from AppDetail after
                        // UploadStageChat returns true.
                        await hubConnection.InvokeAsync("StageSendAll", AppDetail.ChatStageID, Preferences.Get("FullNam", string.Empty), Preferences.Get("ProfilImage", string.Empty), "", "pdf", AppDetail.ChatUrl, DateTime.Now, false);
                        MessagingCenter.Send<ChatGroubViewModel>(this, "ScrollToEnd");
                        BtnIsVisible = false;
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("لم يتم ارسال الصورة"));
                    }
                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت"));

                }

            }
            catch (Exception ex)
            {
                // The loading popup may already be closed, or never opened.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                await DisplayAlert("خطأ", ex?.ToString(), "ok");
            }
        }
        /// <summary>
        /// Asks for microphone permission and returns when it is not granted. If the request itself
        /// throws, Connect is tried instead, and IsLoading is reset in every case.
        /// </summary>
        async Task RecordAudio()
        {
            IsLoading = true;
            try
            {
                try
                {
                    var status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Microphone>();
                    if (status != PermissionStatus.Granted)
                    {
                        return;

                    }
                }
                catch (Exception ex)
                {
                    await Connect();


                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// The getter returns a new Command on every read; each run flips BtnIsVisible, e.g. false
        /// to true, then true to false.
        /// </summary>
        public ICommand OpenBtnCommand
        {
            get
            {
                return new Command(async () =>

                {
                    if (!BtnIsVisible)
                    {

                        BtnIsVisible = true;
                    }
                    else
                    {
                        BtnIsVisible = false;
                    }



                });
            }

        }
        public void ClearBadges()
        {
        }

        public Command<TblChatStage> ItemTapped { get; }


        TblChatStage _selectedChat;
        /// <summary>
        /// Choosing the current item again does nothing because of the Equals check; a new item is
        /// stored and then offered for deletion.
        /// </summary>
        public TblChatStage SelectedChat
        {
            get => _selectedChat;
            set
            {
                if (object.Equals(_selectedChat, value))
                    return;
                SetProperty(ref _selectedChat, value);
                OnChatSelected(value);
            }
        }
        /// <summary>
        /// Asks for confirmation, then deletes on the server by ChatStageID; the item leaves
        /// Messages only when DeleteStageChat returns true, otherwise it stays with no message
        /// shown.
        /// </summary>
        async void OnChatSelected(TblChatStage item)
        {
            if (item == null)
                return;

            var confirmed = await DisplayAlert("        سؤال", "           هل تريد حذف هذه الرسالة", "نعم", "لا");
            if (confirmed)
            {
                var response = await ApiService.DeleteStageChat(item.ChatStageID, item);
                if (response)
                {
                    Messages.Remove(item);
                }

            }


        }

        public System.Action RefreshScrollDown;

        private string PhotoPath = "";
        private bool _keepUploading = true;
    }
}
