/*
 * Lists the free lecture videos and switches the page between two ways of playing the one the user
 * picks. LoadItemsCommand runs GetLoade, which clears Items, checks the connection and refills
 * Items from ApiService.GetAllVediosFree. Picking a video, through ItemTapped or SelectionCommand,
 * checks the connection again. It then sets the player flags, the two link properties, VideoSource
 * and, in SelectionCommand, AutoPlay together, so after a pick the view shows one player and hides
 * the other. FullScreen is switched by its own pair of commands.
 */
using MyCoffeeApp.Services;
using MyCoffeeApp.ViewModels;
using MyCoffeeApp.Views.FPopup;
using QuanoTra.Models;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuanoTra.ViewModel
{
    public class AllVediosFreeViewModel : BaseViewModel
    {
        #region FreeVideos
        public Command LoadItemsCommand { get; }
        public ObservableCollection<TblLectureVideo> Items { get; }
        public Command<TblLectureVideo> ItemTapped { get; }
       
        /// <summary>
        /// IsVisibleServer and IsVisibleLink are always set as a pair by the selection handlers,
        /// one true and one false. The constructor starts both at false, so neither player shows
        /// before a pick.
        /// </summary>
        private bool _IsVisibleServer;
        public bool IsVisibleServer
        {
            get { return _IsVisibleServer; }
            set
            {
                if (_IsVisibleServer == value)
                    return;
                SetProperty(ref _IsVisibleServer, value);
            }
        }
        private bool _IsVisibleLink;
        public bool IsVisibleLink
        {
            get { return _IsVisibleLink; }
            set
            {
                if (_IsVisibleLink == value)
                    return;
                SetProperty(ref _IsVisibleLink, value);
            }
        }
        /// <summary>
        /// LinkServer holds the address for the server player and LinkOther the address for the
        /// link view; each handler sets one of them and nulls the other.
        /// </summary>
        private string _LinkServer;
        public string LinkServer
        {
            get { return _LinkServer; }
            set
            {
                if (String.Equals(_LinkServer, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _LinkServer, value);
            }
        }
        private string _LinkOther;
        public string LinkOther
        {
            get { return _LinkOther; }
            set
            {
                if (String.Equals(_LinkOther, value, StringComparison.Ordinal))
                    return;
                SetProperty(ref _LinkOther, value);
            }
        }
        private bool _FullScreen;
        public bool FullScreen
        {
            get { return _FullScreen; }
            set
            {
                if (_FullScreen == value)
                    return;
                _FullScreen = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// AutoPlay is true only after a server video is chosen through SelectionCommand; the link
        /// branches set it to false and OnItemSelected leaves it unchanged.
        /// </summary>
        private bool _AutoPlay;
        public bool AutoPlay
        {
            get { return _AutoPlay; }
            set
            {
                if (_AutoPlay == value)
                    return;
                _AutoPlay = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Handles ItemTapped. A null item does nothing, and without a connection only an
        /// ErrorMessagePage is shown. Otherwise LectureVideoServer picks the player and is matched
        /// as the exact text "true", so "True" or null takes the link branch.
        /// </summary>
        private async void OnItemSelected(TblLectureVideo item)
        {
            if (item == null)
                return;
            var InternetCheck = await ChekNetWorkConnection();
            if (InternetCheck)
            {
                if (item.LectureVideoServer == "true")
                {
                    IsVisibleLink = false;
                    IsVisibleServer = true;
                    LinkServer = item.LectureVideoLink;
                    LinkOther = null;
                    // Setting VideoSource to null first makes the setter raise a change even when
                    // the new source would compare equal to the old one, so a bound player is
                    // reset before the new source arrives.
                    VideoSource = null;
                    ImageSourceConverter converter = new ImageSourceConverter();
                    // ImageSourceConverter turns the link text into the ImageSource that the
                    // server player binds to.
                    VideoSource = (ImageSource)converter.ConvertFromInvariantString(LinkServer);
                }
                else
                {
                    IsVisibleLink = true;
                    IsVisibleServer = false;
                    LinkServer = null;
                    LinkOther = item.LectureVideoLink;

                }
                // The server call with the video's ID runs after the view state is switched. Any
                // exception from it is caught here, so the chosen video still shows.
                try
                {
                    await ApiService.VedioShow(new TblLectureComing(), item.LectureVideoID);
                }
                catch (Exception ex)
                {

                }
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
            }

        }

        /// <summary>
        /// Backing field for SelectedMovie; SelectionCommand reads both the field and the property,
        /// and both hold the same value.
        /// </summary>
        TblLectureVideo selectedMovie;

        public TblLectureVideo SelectedMovie
        {
            get => selectedMovie;
            set
            {
                if (Equals(selectedMovie, value))
                    return;
                selectedMovie = value;
                OnPropertyChanged();
            }
        }
        private ImageSource _VideoSource;
        public ImageSource VideoSource
        {
            get { return _VideoSource; }
            set
            {
                if (Equals(_VideoSource, value))
                    return;
                _VideoSource = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// These command properties are expression-bodied, so each read builds a new Command
        /// instance.
        /// </summary>
        public ICommand MyEnterFullScreenCommand => new Command(() => FullScreen = true);
        public ICommand MyExitFullScreenCommand => new Command(() => FullScreen = false);
        /// <summary>
        /// Works on SelectedMovie and does nothing while it is null. On iOS, as stored in the
        /// "DeviInfo" preference, every video goes to the link view. Elsewhere, a
        /// LectureVideoServer of exactly "true" picks the server player with autoplay, and anything
        /// else picks the link view without it.
        /// </summary>
        public ICommand SelectionCommand => new Command(async () =>
        {
            if (selectedMovie != null)
            {
                var InternetCheck = await ChekNetWorkConnection();
                if (InternetCheck)
                {
                    if (Preferences.Get("DeviInfo", string.Empty) == "iOS")
                    {
                        IsVisibleLink = true;
                        IsVisibleServer = false;
                        LinkServer = null;
                        LinkOther = SelectedMovie.LectureVideoLink;
                        AutoPlay = false;
                        ImageSourceConverter converter = new ImageSourceConverter();
                        // In both link branches VideoSource is replaced with a fixed web address
                        // and Cancel is awaited on that new source, where the server branch
                        // instead clears the source to null and loads the chosen link.
                        VideoSource = (ImageSource)converter.ConvertFromInvariantString("http://www.sample-videos.com/video/mp4/720/big_buck_bunny_720p_1mb.mp4");
                        await VideoSource.Cancel();
                    }
                    else
                    {
                        if (SelectedMovie.LectureVideoServer == "true")
                        {
                            IsVisibleLink = false;
                            IsVisibleServer = true;
                            LinkServer = SelectedMovie.LectureVideoLink;
                            LinkOther = null;
                            VideoSource = null;
                            ImageSourceConverter converter = new ImageSourceConverter();
                            VideoSource = (ImageSource)converter.ConvertFromInvariantString(LinkServer);
                            AutoPlay = true;
                        }
                        else
                        {
                            IsVisibleLink = true;
                            IsVisibleServer = false;
                            LinkServer = null;
                            LinkOther = SelectedMovie.LectureVideoLink;
                            AutoPlay = false;
                            ImageSourceConverter converter = new ImageSourceConverter();
                            VideoSource = (ImageSource)converter.ConvertFromInvariantString("http://www.sample-videos.com/video/mp4/720/big_buck_bunny_720p_1mb.mp4");
                            await VideoSource.Cancel();
                        }
                    }

                }
                else
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                }
            }
        });
        /// <summary>
        /// Creates the commands and an empty Items, hides both players and starts with IsBusy true.
        /// GetLoade sets IsBusy back to false when it ends, whatever the outcome.
        /// </summary>
        public AllVediosFreeViewModel()
        {
            Items = new ObservableCollection<TblLectureVideo>();
            LoadItemsCommand = new Command(async() =>
            { 
                   await GetLoade();
            });
            ItemTapped = new Command<TblLectureVideo>(OnItemSelected);
            IsVisibleLink = false;
            IsVisibleServer = false;
            IsBusy = true;
        }
        /// <summary>
        /// Items is cleared before the connection check, so with no connection the list is left
        /// empty and only the error popup appears. The early return still passes through finally,
        /// so IsBusy is reset on every path.
        /// </summary>
        async Task GetLoade()
        {
            try
            {
                Items.Clear();
                 
                var InternetCheck = await ChekNetWorkConnection();
                if (InternetCheck == false)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ErrorMessagePage("تعذر الاتصال بالانترنت"), true);
                    return;
                }
                var videos = await ApiService.GetAllVediosFree();
                // Videos are added one at a time, and each Add raises its own collection change
                // for the bound list.
                foreach (TblLectureVideo category in videos)
                {
                    Items.Add(category);
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
