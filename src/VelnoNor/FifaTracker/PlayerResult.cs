using System;
using VelnoNor.FifaTracker.Utilities;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// One match from the player's side: "W", "D" or "L", the player's team and the opponent's.
    /// </summary>
    public class PlayerResult
    {
        public DateTime Date { get; set; }
        public string Result { get; set; }
        public TeamResult PlayerTeam { get; set; }
        public TeamResult OpponentTeam { get; set; }
    }

    public class TeamResult
    {
        public string Handle { get; set; }
        public int TeamId { get; set; }
        public int Goals { get; set; }

        public string TeamName
        {
            get { return TeamNames.GetName(TeamId); }
        }
    }
}
