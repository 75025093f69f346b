/*
 * A reusable header view that exposes a bindable Title and hands out its three badge labels so a
 * host page can set counts. It reacts to taps by broadcasting a "presentMenu" message through
 * MessagingCenter, or by pushing a notification, chat or group-chat page onto the view's
 * Navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp.ContentView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationBar : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// Title defaults to "this is Title" and binds one-way. The change callback is empty, so
        /// the view does nothing of its own when the value changes.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
                        BindableProperty.Create("Title", // propertyName
                typeof(String), // returnType
                typeof(CustomNavigationBar), //declaringType
                "this is Title", //defaultValue
                BindingMode.OneWay, //defaultBindingMode
                null, //validateValue
                OnTitlePropertyChanged); // propertyChanged

        /// <summary>
        /// The badge labels show the host page's CountNotification, CountChat and CountChatGroup.
        /// </summary>
        public Label CountNotification => lblNotification;
        public Label CountChat => lblChat;
        public Label CountChatGroup => lblChatGroup;
        public CustomNavigationBar()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The message is sent with this view as sender, and whatever subscribes to
            // "presentMenu" decides what to show.
            MessagingCenter.Send(this, "presentMenu");
        }

        public String Title
        {
            set
            {
                // The ordinal comparison skips SetValue and the extra notification when the text
                // is identical, for example "Home" set again to "Home".
                if (string.Equals(this.Title, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(TitleProperty, value);
                OnPropertyChanged("Title");
            }
            get
            {
                return (String)GetValue(TitleProperty);
            }
        }

        private static void OnTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        void Tapcart_OnTapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new MyCoffeeApp.Views.NotificationPage());
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          
            Navigation.PushAsync(new xamarinchatsr.Views.ChatPage());
        }

        private void TapGestureRecognizer_TappedGroub(object sender, EventArgs e)
        {
            Navigation.PushAsync(new QuanoTra.Views.FChat.ChatGroubPage());
        }
    }
}
