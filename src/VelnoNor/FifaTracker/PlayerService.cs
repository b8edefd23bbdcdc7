using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using ScoreTracker.FifaClient.Model.Exceptions;
using VelnoNor.FifaTracker.Events;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// The tracked and recently viewed players. Stats and matches that arrive for a handle it holds
    /// are applied here; it registers before any view model, so their handlers see the new figures.
    /// </summary>
    public class PlayerService
    {
        private static PlayerService _instance;

        private PlayerService()
        {
            Messenger.Default.Register<StatsRetrievedEvent>(this, StatsRetrieved);
            Messenger.Default.Register<MatchesRetrievedEvent>(this, MatchesRetrieved);
        }

        public static PlayerService Instance
        {
            get { return _instance ?? (_instance = new PlayerService()); }
        }

        public ObservableCollection<Player> Players
        {
            get { return DataModel.Current.Players; }
        }

        /// <summary>Tracked players first, then recently viewed ones, one per handle.</summary>
        public IEnumerable<Player> GetAllPlayers()
        {
            return Players.Concat(DataModel.Current.RecentlyViewedPlayers).DistinctBy(p => p.Handle);
        }

        public Player GetPlayer(string handle)
        {
            return GetAllPlayers().FirstOrDefault(p => p.Handle == handle);
        }

        public void Add(Player player)
        {
            if (Players.Any(p => p.Handle == player.Handle))
                throw new PlayerAlreadyTrackedException();
            Players.Add(player);
        }

        public void Delete(Player player)
        {
            Players.Remove(player);
        }

        /// <summary>Puts the player first in the recent list, where each handle stands once.</summary>
        public void AddToRecentyViewedPlayers(Player player)
        {
            var recent = DataModel.Current.RecentlyViewedPlayers;
            foreach (var viewed in recent.Where(p => p.Handle == player.Handle).ToList())
                recent.Remove(viewed);
            recent.Insert(0, player);
        }

        public void SortPlayersBySkillPoints()
        {
            var sorted = Players.OrderByDescending(p => p.SkillPoints).ToList();
            for (var i = 0; i < sorted.Count; i++)
                Players.Move(Players.IndexOf(sorted[i]), i);
        }

        private IEnumerable<Player> WithHandle(string handle)
        {
            return Players.Concat(DataModel.Current.RecentlyViewedPlayers).Where(p => p.Handle == handle).ToList();
        }

        private void StatsRetrieved(StatsRetrievedEvent e)
        {
            foreach (var player in WithHandle(e.Handle))
                player.Stats = e.Stats;
        }

        private void MatchesRetrieved(MatchesRetrievedEvent e)
        {
            foreach (var player in WithHandle(e.Handle))
                player.PlayerResults = e.Results;
        }
    }
}
