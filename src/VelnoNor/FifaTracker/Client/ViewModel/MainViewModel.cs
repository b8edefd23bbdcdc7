/*
 * View model behind the main page: it exposes the shared player list, the recently viewed players
 * and a news feed, plus a command that opens a URL in the phone's web browser. The constructor
 * loads profile images, registers message handlers and refreshes every player, and only then
 * creates the command and starts the feed download, so the handlers exist before any event that
 * this work could raise.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Phone.Tasks;
using ScoreTracker.FifaClient.Helpers;
using VelnoNor.FifaTracker.Client.ViewModel;
using VelnoNor.FifaTracker.Comparer;
using VelnoNor.FifaTracker.Events;
using ScoreTracker.FifaClient.ViewModels;
using VelnoNor.FifaTracker.Utilities;

namespace VelnoNor.FifaTracker.Client.ViewModel
{
    public class PlayerImage
    {
        public Player Player { get; set; }
        public BitmapImage Image { get; set; }
    }

    public class MainViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        public MainViewModel()
        {
            LoadImages();
            // Each StatsRetrievedEvent re-sorts the shared player list by skill points.
            Messenger.Default.Register<StatsRetrievedEvent>(this, e => PlayerService.Instance.SortPlayersBySkillPoints());
            Messenger.Default.Register<FeedRetrievedEvent>(this, FeedRetrieved);
            RefreshPlayers();

            // Initialize the InvokeUrlCommand
            InvokeUrlCommand = new RelayCommand<string>(HandleUrl);

            new FeedReader().LoadFeed("http://www.fifagameguide.com/feed/rss/");
        }

        public void LoadImages()
        {
            foreach (var player in Players)
                player.LoadProfileImage();

            foreach (var player in RecentlyViewedPlayers)
                player.LoadProfileImage();
        }

        /// <summary>
        /// Reads through to PlayerService on every access rather than holding a copy.
        /// </summary>
        public ObservableCollection<Player> Players
        {
            get { return PlayerService.Instance.Players; }
        }

        public ObservableCollection<Player> RecentlyViewedPlayers
        {
            get { return DataModel.Current.RecentlyViewedPlayers; }
        }

        private ObservableCollection<FeedItem> _feed = new ObservableCollection<FeedItem>();


        public ObservableCollection<FeedItem> Feed
        {
            get { return _feed; }
            set { _feed = value; }
        }

        private void HandleUrl(string url)
        {
            // Hands the URL to the phone's browser task; the app itself does not load the page.
            var task = new WebBrowserTask {URL = url};
            task.Show();
        }

        public ICommand InvokeUrlCommand { get; set; }

        /// <summary>
        /// Items are appended without clearing, so each retrieved event adds to what is already in
        /// the feed.
        /// </summary>
        private void FeedRetrieved(FeedRetrievedEvent e)
        {
            foreach (var feedItem in e.FeedItems)
            {
                this.Feed.Add(feedItem);
            }
        }

        internal void RefreshPlayers()
        {
            foreach (var player in Players)
            {
                player.Refresh(false);
            }
        }
    }
}
