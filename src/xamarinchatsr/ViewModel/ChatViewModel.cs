/*
 * Runs a one-to-one chat over the same hub URL. The constructor loads the full history from
 * ApiService.GetAllChatMessage into Messages and registers a "RecieveAll" handler taking an id,
 * text, date and teacher flag, which appends on the main thread. Connect starts the hub when it is
 * disconnected and invokes "JoinChat" on every call that passes the network check, since no
 * connected flag is kept here. SendMessage saves through ApiService.SaveStudentMessage, addressed
 * to the stored "TeacherID", and then broadcasts with "SendAll"; Disconnect leaves and stops the
 * hub. Tapping or selecting a message offers to delete it through ApiService.DeleteStudentMessage.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    public class ChatViewModel : BaseViewModel
    {
        string _message;
        string _audio;

        Color _Colour;
        /// <summary>
        /// Public and built once in the constructor; Connect, SendMessage and Disconnect all use
        /// this single instance.
        /// </summary>
        public HubConnection hubConnection;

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

        internal async void OnAppearing()
        {
            await Connect();
        }

        ObservableCollection<Chat> _messages;
        /// <summary>
        /// The setter compares the new collection with the current one, so assigning the same
        /// instance raises no notification.
        /// </summary>
        public ObservableCollection<Chat> Messages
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


        public Command SendMessageCommand { get; }
        public Command ConnectCommand { get; }
        public Command DisconnectCommand { get; }
        public Command RecordFileCommand { get; }
        public Command AttachFileCommand { get; }

        string _displayname;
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
        /// <summary>
        /// GetLoade runs before the hub is built, and an exception thrown anywhere in here is
        /// caught without any message shown.
        /// </summary>
        public ChatViewModel()
        {
            try
            {
                Colour = Color.White;
                Messages = new ObservableCollection<Chat>();

                ItemTapped = new Command<Chat>(OnChatSelected);
                UserName = Preferences.Get("userName", string.Empty);
                SendMessageCommand = new Command(async () => await SendMessage(ChatMessage));
                ConnectCommand = new Command(async () => await Connect());
                DisconnectCommand = new Command(async () => await Disconnect());
                RecordFileCommand = new Command(async () => await RecordAudio());
                AttachFileCommand = new Command(async () => await AttachFile());
                
               
                // Not awaited: it runs until its first await, and its own catch shows any error in
                // a popup.
                GetLoade();
                hubConnection = new HubConnectionBuilder().WithUrl(AppDetail.ChatHubUrl).Build();
                // A single Chat with default values, passed to ApiService.SeeStudentMessage for
                // each received message.
                var chat = new Chat();
                // The four type arguments match the order SendMessage invokes "SendAll" with: id,
                // text, date, teacher flag. The handler runs on the main thread because Messages
                // is bound to the UI.
                hubConnection.On<int,string,DateTime,bool>("RecieveAll", (id,message, Date, TeacherMessage) => Device.BeginInvokeOnMainThread(() =>
                {
                    // Only id, text, flag and date are set; every other Chat field keeps its
                    // default.
                    Messages.Add(new Chat { ChatStudentID=id, ChatMessage = message, TeacherMessage=TeacherMessage, ChatDate= Date });
                    ApiService.SeeStudentMessage(chat);
                    MessagingCenter.Send<ChatViewModel>(this, "ScrollToEnd");
                }));

            }
            catch (Exception ex)
            {

              
            }
        }
        /// <summary>
        /// Clears Messages and adds the server items as returned. Unlike the group view there is no
        /// network check or IsLoading here, so an offline failure surfaces only through the catch.
        /// </summary>
        public async Task GetLoade()
        {
          
            try
            {
                Messages.Clear();
                foreach (var item in await ApiService.GetAllChatMessage())
                {
                    Messages.Add(item);
                }
                // Called once after the loop with a new Chat, then "ScrollToEnd" is published for
                // any subscriber.
                await ApiService.SeeStudentMessage(new Chat());
                MessagingCenter.Send<ChatViewModel>(this, "ScrollToEnd");

            }
            catch (Exception ex )
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage(ex.ToString()));
            }
            

        }
        /// <summary>
        /// With no joined flag, each call that passes the network check invokes JoinChat again,
        /// e.g. two appearances join twice on the same started connection. Offline, it returns
        /// without any popup.
        /// </summary>
        public async Task Connect()
        {
            try
            {
                if (await ChekNetWorkConnection())
                {
                    // A connection already started, as on a second appearance, is not started again.
                    if (hubConnection.State == HubConnectionState.Disconnected)
                        await hubConnection.StartAsync();
                    await hubConnection.InvokeAsync("JoinChat", UserName);
                }

            }
            catch (Exception ex)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex.Message));
            }
        }

        /// <summary>
        /// Saves the text addressed to the teacher, then broadcasts it with the server's id. Only
        /// null or "" is ignored; a message of spaces is sent.
        /// </summary>
        async Task SendMessage(string message)
        {

            if (string.IsNullOrEmpty(ChatMessage))
                return;

            try
            {
                if (await ChekNetWorkConnection())
                {
                    // Sender and receiver come from the "userId" and "TeacherID" preferences; an
                    // absent key gives an empty string.
                    var chat = new Chat()
                    {

                        ChatUrl = "",
                        ChatAudio= ChatAudio,
                        MessageType= "text",
                        TeacherMessage=false,
                        FromID= Preferences.Get("userId", string.Empty),
                        ToID= Preferences.Get("TeacherID", string.Empty),
                        ChatMessage = message,

                    };
                    var response = await ApiService.SaveStudentMessage(chat);
                    if (response)
                    {
                        // The id is parsed from ResultMessage.Message after a successful save; a
                        // value that is not an integer throws into the catch, which shows a popup
                        // and tries Connect.
                        int id = int.Parse(QuanoTra.Models.ResultMessage.Message);
                        chat.ChatStudentID = id;
                        await hubConnection.InvokeAsync("SendAll", id, message, DateTime.Now, false);
                        MessagingCenter.Send<ChatViewModel>(this, "ScrollToEnd");
                    }
                    
                   
                    // Cleared even when the save returned false, and in that case no message is
                    // shown; offline, the whole block is skipped and the text is kept.
                    ChatMessage = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any failure while saving, parsing or broadcasting is shown, then a reconnect is
                // tried. Connect shows its own errors.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MyCoffeeApp.Views.FPopup.ErrorMessagePage("تعذر الاتصال بالانترنت" + ex.Message));
                await Connect();
                
            }
        }

        public async Task Disconnect()
        {
          
            // LeaveChat must be invoked while the connection is still started, so it has to come
            // before StopAsync; one that never started or has dropped is only stopped.
            if (hubConnection.State == HubConnectionState.Connected)
                await hubConnection.InvokeAsync("LeaveChat", UserName);
            await hubConnection.StopAsync();
          
        }

        /// <summary>
        /// Reloads UserName from the "userName" preference; the overwrite argument is not read.
        /// </summary>
        public async Task CreateUsername(bool overwrite = false)
        {
           

            UserName = Preferences.Get("userName", string.Empty);

         
        }
        async Task AttachFile()
        {
        }
        async Task RecordAudio()
        {
        }

        public void ClearBadges()
        {
        }

        public Command<Chat> ItemTapped { get;}
          
     
        Chat _selectedChat;
        /// <summary>
        /// Choosing the current item again does nothing because of the Equals check; a new item is
        /// stored and then offered for deletion.
        /// </summary>
        public Chat SelectedChat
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
        /// Asks for confirmation, then deletes by ChatStudentID; the item leaves Messages only when
        /// DeleteStudentMessage returns true.
        /// </summary>
        async void OnChatSelected(Chat item)
        {
            if (item == null)
                return;

            var confirmed = await DisplayAlert("        سؤال", "           هل تريد حذف هذه الرسالة", "نعم", "لا");
            if (confirmed)
            {
               var response = await ApiService.DeleteStudentMessage(item.ChatStudentID,item);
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
