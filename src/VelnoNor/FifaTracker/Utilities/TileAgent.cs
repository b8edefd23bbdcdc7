/*
 * Background agent that collects the known players who have a pinned tile, asks the results
 * service for each one's stats, and updates each tile when its StatsRetrievedEvent arrives. After
 * every pinned player has been answered, it unregisters and calls NotifyComplete.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using VelnoNor.FifaTracker.Events;

namespace VelnoNor.FifaTracker.Utilities
{
    /// <summary>
    /// The app's background agent: refreshes each pinned player's stats and puts them on its tile.
    /// </summary>
    public class TileAgent : ScheduledTaskAgent
    {
        private List<Player> _players;

        protected override void OnInvoke(ScheduledTask task)
        {
            _players = PlayerService.Instance.GetAllPlayers().Where(p => FindTile(p) != null).ToList();
            if (_players.Count == 0)
            {
                NotifyComplete();
                return;
            }
            // This registration comes after the PlayerService.Instance call above, so
            // PlayerService's own stats handler is already registered. The registration is also in
            // place before any request goes out.
            Messenger.Default.Register<StatsRetrievedEvent>(this, StatsRetrieved);
            foreach (var player in _players)
                player.Refresh(false);
        }

        private void StatsRetrieved(StatsRetrievedEvent e)
        {
            // An answer for a handle that is not pinned, or that has already been answered, is
            // ignored.
            var player = _players.FirstOrDefault(p => p.Handle == e.Handle);
            if (player == null)
                return;
            FindTile(player).Update(TileHelper.CreateTileData(player));
            // Removing each answered player means the count reaches zero only once every pinned
            // player has had an answer.
            _players.Remove(player);
            if (_players.Count == 0)
            {
                Messenger.Default.Unregister(this);
                NotifyComplete();
            }
        }

        private static ShellTile FindTile(Player player)
        {
            return ShellTile.ActiveTiles.FirstOrDefault(t => t.NavigationUri == TileHelper.GetPlayerUri(player));
        }
    }
}
