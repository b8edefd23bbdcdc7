/*
 * Wraps one Player for the details screen and fills it in from events on the MVVM Light default
 * messenger. The constructors start ResultService loads for matches and stats. Every live instance
 * receives every message, so each handler ignores events whose Handle differs from this player's.
 * Callers end delivery with UnRegister.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using VelnoNor.FifaTracker;
using VelnoNor.FifaTracker.Events;
using Console = VelnoNor.FifaTracker.Console;

namespace ScoreTracker.FifaClient.ViewModels
{
	public class PlayerViewModel : ViewModelBase
	{
		private Player _player;

		public PlayerViewModel()
		{
			Messenger.Default.Register<PlayerNotFoundEvent>(this, PlayerNotFound);
			Messenger.Default.Register<StatsRetrievedEvent>(this, StatsLoaded);
			Messenger.Default.Register<MatchesRetrievedEvent>(this, MatchesRetrieved);
		}

		public PlayerViewModel(Player player)
			: this()
		{
			Player = player;
			// A player whose results are already present is shown as is; only a missing result
			// list triggers a fresh load.
			if(Player.PlayerResults==null)
			{
				ResultService.LoadMatches(player.Handle, player.Console.Id);
				ResultService.LoadStats(player.Handle, player.Console.Id);
			}
		}

		public PlayerViewModel(string playerHandle, Console console)
			:this()
		{
			Player = new Player {Handle = playerHandle, Console = console};
			ResultService.LoadMatches(playerHandle, console.Id);
			ResultService.LoadStats(playerHandle, console.Id);
		}


		private void StatsLoaded(StatsRetrievedEvent e)
		{
			if(e.Handle != Player.Handle) return;
			// A player enters the recently viewed list here, once its stats arrive, not when the
			// page opens.
			PlayerService.Instance.AddToRecentyViewedPlayers(Player);
			Player.Stats = e.Stats;
		}

		private void MatchesRetrieved(MatchesRetrievedEvent e)
		{
			if (e.Handle != Player.Handle) return;
			Player.PlayerResults = e.Results;
		}

		private void PlayerNotFound(PlayerNotFoundEvent e)
		{
			if (e.Handle != Player.Handle) return;
			MessageBox.Show("Player with gametag: " + e.Handle + " was not found. Check spelling or platform.", "Player was not found", MessageBoxButton.OK);
		}

		public void UnRegister()
		{
			Messenger.Default.Unregister(this);
		}

		public Player Player
		{
			get
			{
				return _player;
			}
			set
			{
				// Setting Player also starts loading its profile image, so the value must not be
				// null.
				_player = value;
				Player.LoadProfileImage();
			}
		}
	}
}
