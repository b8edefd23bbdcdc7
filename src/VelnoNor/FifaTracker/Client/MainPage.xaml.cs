/*
 * Code-behind for the start page. Its list item and menu handlers send players to the details and
 * picker pages by query string. They also track, delete, remove or pin players through
 * PlayerService, the view model and TileHelper. The view model starts as the XAML's DataContext
 * and is swapped for App.MainViewModel after each navigation to the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using ScoreTracker.FifaClient.Helpers;
using ScoreTracker.FifaClient.Model.Exceptions;
using VelnoNor.FifaTracker.Client.ViewModel;
using VelnoNor.FifaTracker.Utilities;

namespace VelnoNor.FifaTracker.Client
{
	public partial class MainPage : PhoneApplicationPage
	{
		/// <summary>
		/// Set by OnNavigatedTo and cleared by the next layout pass, so the DataContext swap runs
		/// once per navigation.
		/// </summary>
		bool _onNavigatedToCalled;
		MainViewModel _viewModel;

		public MainPage()
		{
			InitializeComponent();
			LayoutUpdated += new EventHandler(StartViewLayoutUpdated);
			Loaded += new RoutedEventHandler(StartViewLoaded);
		}

		void StartViewLoaded(object sender, RoutedEventArgs e)
		{
			_viewModel = (MainViewModel) DataContext;
		}

		void StartViewLayoutUpdated(object sender, EventArgs e)
		{
			if(_onNavigatedToCalled)
			{
				_onNavigatedToCalled = false;
				// Deferred with BeginInvoke so that DataContext is not replaced while the layout
				// pass is still running.
				Dispatcher.BeginInvoke(() =>
				{
					_viewModel = App.MainViewModel;
					DataContext = _viewModel;
				});
			}
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			_onNavigatedToCalled = true;
		}

		private void NavigationButtonClick(object sender, RoutedEventArgs e)
		{
			object tag = (sender as Button).Tag;
			// The button's Tag names the target page; for example, a Tag of SettingsView gives
			// /Views/SettingsView.xaml.
			NavigationService.Navigate(new Uri("/Views/" + tag + ".xaml", UriKind.Relative));
		}

		private void DeletePlayerClick(object sender, RoutedEventArgs e)
		{
			PlayerService.Instance.Delete((Player)((MenuItem) sender).CommandParameter);
		}

		private void PlayerDetailsClick(object sender, RoutedEventArgs e)
		{
			var player = (sender as FrameworkElement).DataContext as Player;
			// The handle is escaped so spaces or symbols in a gamertag survive the query string;
			// for example, a space becomes %20.
			NavigationService.Navigate(new Uri("/Views/DetailsPage.xaml?playerHandle=" + Uri.EscapeDataString(player.Handle), UriKind.Relative));
		}

		private void RemovePlayer(object sender, RoutedEventArgs e)
		{
			var player = (sender as FrameworkElement).DataContext as Player;
			// Only removes the entry from the recently viewed collection; tracked players are
			// deleted through PlayerService instead.
			_viewModel.RecentlyViewedPlayers.Remove(player);
		}

		private void TrackPlayer(object sender, RoutedEventArgs e)
		{
			var player = (sender as FrameworkElement).DataContext as Player;
			try
			{
				PlayerService.Instance.Add(player);
				MessageBox.Show("Player: "+player.Handle+" is now being tracked.", "Player added", MessageBoxButton.OK);
			}
			catch(PlayerAlreadyTrackedException)
			{
				MessageBox.Show("Player: " + player.Handle + " is already being tracked.", "Player already tracked", MessageBoxButton.OK);
			}
		}

		private void ComparePlayer(object sender, EventArgs e)
		{
			var player = (sender as FrameworkElement).DataContext as Player;
			NavigationService.Navigate(new Uri("/Views/PlayerPickerView.xaml?player1="+Uri.EscapeDataString(player.Handle), UriKind.RelativeOrAbsolute));
		}

		private void RefreshRanking(object sender, RoutedEventArgs e)
		{
			_viewModel.RefreshPlayers();
		}

		private void NavigateToLink(object sender, RoutedEventArgs e)
		{
			var item = sender as ContentControl;
			var uri = item.Tag.ToString();
			var webBrowserTask = new WebBrowserTask{URL = uri};
			webBrowserTask.Show();
		}

		private void CreatePlayerTile(object sender, RoutedEventArgs e)
		{
			var player = (sender as MenuItem).CommandParameter as Player;
			var tilehelper = new TileHelper();
			tilehelper.CreatePlayerTile(player);
		}
	}
}
