/*
 * Code-behind for a player's details page. On navigation it reads the handle and an optional
 * console from the query string. It reuses a tracked player from PlayerService or builds one from
 * the handle, then binds a PlayerViewModel, which is unregistered from the messenger on leaving.
 * Tapping a match opens this same page for the opponent on the same console. App bar handlers
 * track, refresh or compare the player.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using ScoreTracker.FifaClient.Model.Exceptions;
using ScoreTracker.FifaClient.ViewModels;

namespace VelnoNor.FifaTracker.Client.Views
{
	public partial class DetailsPage : PhoneApplicationPage
	{
		public DetailsPage()
		{
			InitializeComponent();

			Loaded += DetailsPage_Loaded;
		}

		void DetailsPage_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateApplicationBar();
		}

		void UpdateApplicationBar()
		{
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			var playerHandle = "";
			// Xbox 360 is used when the query string has no console id, or one that matches
			// neither PS3 nor PC.
			var console = Consoles.XBox360;
			var consoleId = Consoles.XBox360.Id;

			if(NavigationContext.QueryString.TryGetValue("playerHandle", out playerHandle))
			{
				if(NavigationContext.QueryString.TryGetValue("console", out consoleId))
				{
					if(consoleId == Consoles.Ps3.Id)
					{
						console = Consoles.Ps3;
					}

					if(consoleId == Consoles.PC.Id)
					{
						console = Consoles.PC;
					}
				}
				// A player from PlayerService is used as is and loads results only if it has none.
				// Any other handle gets a new Player and always loads.
				var player = PlayerService.Instance.GetPlayer(playerHandle);
				PlayerViewModel viewModel;
				if(player == null)
				{
					viewModel = new PlayerViewModel(playerHandle, console);
				}
				else
				{
					viewModel = new PlayerViewModel(player);
				}
				DataContext = viewModel;
			}
		}

		protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
		{
			var viewModel = DataContext as PlayerViewModel;
			viewModel.UnRegister();
			base.OnNavigatingFrom(e);
		}

		private void MainListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var player = ((PlayerViewModel)DataContext).Player;
			// Selection also fires when items are only removed, which leaves AddedItems empty.
			if(e.AddedItems.Count==0)
			{
				return;
			}
			var result = e.AddedItems[0] as PlayerResult;
			var handle = result.OpponentTeam.Handle;
			// The opponent is opened on the current player's console, so it is looked up on the
			// same platform as the match.
			NavigationService.Navigate(new Uri("/Views/DetailsPage.xaml?playerHandle="+Uri.EscapeDataString(handle)+"&console="+player.Console.Id, UriKind.Relative));
		}

		private void AddPlayerClick(object sender, System.EventArgs e)
		{
			var player = ((PlayerViewModel) DataContext).Player;
			try
			{
				PlayerService.Instance.Add(player);
				UpdateApplicationBar();
				MessageBox.Show("Player: " + player.Handle + " is now being tracked.", "Player added", MessageBoxButton.OK);
			}
			catch (PlayerAlreadyTrackedException)
			{
				MessageBox.Show("Player: "+player.Handle+" is already being tracked.", "Player already tracked", MessageBoxButton.OK);				
			}
		}

		private void NavigateToStartClick(object sender, System.EventArgs e)
		{
			NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
		}

		private void RefreshPlayer(object sender, System.EventArgs e)
		{
			var player = ((PlayerViewModel)DataContext).Player;
			player.Refresh(true);
		}

		private void ComparePlayer(object sender, System.EventArgs e)
		{
			var player = ((PlayerViewModel)DataContext).Player;
			NavigationService.Navigate(new Uri("/Views/PlayerPickerView.xaml?player1=" + Uri.EscapeDataString(player.Handle), UriKind.RelativeOrAbsolute));
		}
	}
}
