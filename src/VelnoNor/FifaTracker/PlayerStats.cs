/*
 * Plain data that XmlSerializer fills from the results service's stats answer; it is also saved to
 * isolated storage along with each Player, which exposes every figure through its own read-only
 * property.
 */
namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// A player's totals and per-game figures as the results service gives them.
    /// </summary>
    public class PlayerStats
    {
        /// <summary>
        /// GamesPlayed is the divisor for Player's win, draw and loss percentages, and zero makes
        /// them all 0 instead of dividing by zero.
        /// </summary>
        public int GamesPlayed { get; set; }
        public int GamesWon { get; set; }
        public int GamesDrawn { get; set; }
        public int GamesLost { get; set; }
        public int SkillPoints { get; set; }
        public float AveragePossesion { get; set; }
        public float GoalsPrGame { get; set; }
        public float ShotsForPrGame { get; set; }
        public float ShotsAgainstPrGame { get; set; }
        public float TackleSuccess { get; set; }
        public float PassingSuccess { get; set; }
        public float FoulsPrGame { get; set; }
        public float BookingsPrGame { get; set; }
        public float CornersPrGame { get; set; }
        public float OffsidesPrGame { get; set; }
    }
}
