/*
 * Builds the list of players that a first player can be compared with. It holds the player for the
 * given handle plus every PlayerService player whose handle differs from it.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;


namespace VelnoNor.FifaTracker.Client.ViewModel
{
	public class PlayerPickerViewModel : ViewModelBase
	{
		private readonly string _handle;

		public PlayerPickerViewModel(string handle)
		{
			_handle = handle;
			Player = PlayerService.Instance.GetPlayer(handle);
			Players = PlayerService.Instance.GetAllPlayers().Where(p=>p.Handle!=handle).ToList();
		}

		public Player Player { get; set; }

		public string Player1
		{
			get { return _handle; }
		}

		public List<Player> Players { get; set; }
	}
}
