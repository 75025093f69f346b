/*
 * Common base for the view models: it raises property change notifications, tracks whether the
 * device lacks internet access, and holds shared Title, IsBusy, IsEmpty and Active flags. The
 * constructor reads the current network state and subscribes to connectivity changes; each change
 * updates IsNotConnected and, when internet returns, sets IsBusy to true. SetProperty assigns a
 * backing field and raises PropertyChanged only when the value differs, and the alert helpers show
 * dialogs on the current main page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace MyCoffeeApp.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public INavigation Navigation;
        public event PropertyChangedEventHandler PropertyChanged;

        bool _isNotConnected;
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public bool IsNotConnected
        {
            get => _isNotConnected;
            set
            {
                if (_isNotConnected == value)
                    return;

                _isNotConnected = value;
                OnPropertyChanged(nameof(IsNotConnected));
            }
        }
        public BaseViewModel()
        {
            // Seeds the flag from the state at construction, since the event only reports later
            // changes.
            IsNotConnected = Connectivity.NetworkAccess != NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }
        ~BaseViewModel()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }
        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Any state other than Internet counts as not connected.
            IsNotConnected = e.NetworkAccess != NetworkAccess.Internet;
            // When access comes back, IsBusy is set to true; nothing in this class sets it back to
            // false.
            if (!IsNotConnected) { IsBusy = true; }
        }
        public async Task DisplayAlert(string title, string message, string cancel)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }
        /// <summary>
        /// Returns true when the accept button is chosen, false for cancel.
        /// </summary>
        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Returns false without raising PropertyChanged when the values are equal by the
            // type's default comparer.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// Returns true only when NetworkAccess is Internet; nothing is awaited, so the task
        /// completes at once.
        /// </summary>
        public static async Task<bool> ChekNetWorkConnection()
        {
            var current = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;
            if (current == NetworkAccess.Internet)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        string _title;
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison: titles differing only in case still count as a change.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _title, value);
            }
        }

        bool _isBusy = false;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;

                SetProperty(ref _isBusy, value);
            }
        }
 
        bool isEmpty;
        public bool IsEmpty
        {
            get => isEmpty;
            set
            {
                if (isEmpty == value)
                    return;
                isEmpty = value;
                OnPropertyChanged(nameof(IsEmpty));
                // Only a change to true shows the alert.
                if (isEmpty)
                    OnEmptyChanged(this, new PropertyChangedEventArgs(nameof(IsEmpty)));
            }
        }
        private void OnEmptyChanged(BaseViewModel baseViewModel, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The alert task is not awaited, so the IsEmpty setter returns before the dialog
            // closes.
            DisplayAlert("", "No Data Found", "ok");
        }
        #region Busy

        bool _active;
        public bool Active
        {
            get => _active;
            set
            {
                if (_active == value)
                    return;

                SetProperty(ref _active, value);
            }

        }
        #endregion     
    }
}
