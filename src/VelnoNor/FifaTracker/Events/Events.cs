/*
 * Messages that travel through the MvvmLight messenger: ResultService sends stats, matches and
 * not-found answers tagged with the player's handle, and FeedReader sends the parsed feed items.
 */
using System.Collections.Generic;

namespace VelnoNor.FifaTracker.Events
{
    public class StatsRetrievedEvent
    {
        public string Handle { get; set; }
        public PlayerStats Stats { get; set; }
    }

    public class MatchesRetrievedEvent
    {
        public string Handle { get; set; }
        public List<PlayerResult> Results { get; set; }
    }

    public class PlayerNotFoundEvent
    {
        public string Handle { get; set; }
    }

    public class FeedRetrievedEvent
    {
        public List<FeedItem> FeedItems { get; set; }
    }
}
