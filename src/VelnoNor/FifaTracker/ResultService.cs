using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Messaging;
using VelnoNor.FifaTracker.Events;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// Asks the results service for a player's stats and matches; each answer is sent as an event.
    /// </summary>
    public static class ResultService
    {
        public const string Address = "http://fifaresults.net/";

        /// <summary>Sends StatsRetrievedEvent, or PlayerNotFoundEvent when the service does not know the player.</summary>
        public static void LoadStats(string handle, string consoleId)
        {
            Load<PlayerStats, StatsRetrievedEvent>("stats/", handle, consoleId, stats => new StatsRetrievedEvent { Handle = handle, Stats = stats });
        }

        public static void LoadMatches(string handle, string consoleId)
        {
            Load<List<PlayerResult>, MatchesRetrievedEvent>("matches/", handle, consoleId, results => new MatchesRetrievedEvent { Handle = handle, Results = results });
        }

        private static void Load<T, TEvent>(string resource, string handle, string consoleId, Func<T, TEvent> answer)
        {
            var client = new WebClient();
            client.DownloadStringCompleted += (sender, e) =>
            {
                var response = e.Error is WebException ? ((WebException)e.Error).Response as HttpWebResponse : null;
                if (e.Error != null)
                {
                    // Both requests fail for an unknown player; only the stats request reports it.
                    // Offline nothing is sent.
                    if (typeof(T) == typeof(PlayerStats) && response != null && response.StatusCode == HttpStatusCode.NotFound)
                        Messenger.Default.Send(new PlayerNotFoundEvent { Handle = handle });
                    return;
                }
                Messenger.Default.Send(answer((T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(e.Result))));
            };
            client.DownloadStringAsync(new Uri(Address + resource + consoleId + "/" + Uri.EscapeDataString(handle)));
        }
    }
}
