using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// A player on one console: the stats and matches from the results service, and the figures
    /// that the pages show and compare.
    /// </summary>
    public class Player : ObservableObject
    {
        private PlayerStats _stats = new PlayerStats();
        private List<PlayerResult> _playerResults;

        public string Handle { get; set; }
        public Console Console { get; set; }

        public PlayerStats Stats
        {
            get { return _stats; }
            // Every figure comes from the stats, so all of them are announced as changed.
            set { _stats = value; RaisePropertyChanged(string.Empty); }
        }

        /// <summary>The latest matches, newest first; null until they are loaded.</summary>
        public List<PlayerResult> PlayerResults
        {
            get { return _playerResults; }
            set { _playerResults = value; RaisePropertyChanged(string.Empty); }
        }

        [XmlIgnore]
        public BitmapImage ProfileImage { get; private set; }

        public void LoadProfileImage()
        {
            ProfileImage = new BitmapImage(new Uri(ResultService.Address + "picture/" + Console.Id + "/" + Uri.EscapeDataString(Handle)));
            RaisePropertyChanged("ProfileImage");
        }

        /// <summary>Asks for the stats again, and for the matches too when includeMatches is set.</summary>
        public void Refresh(bool includeMatches)
        {
            ResultService.LoadStats(Handle, Console.Id);
            if (includeMatches)
                ResultService.LoadMatches(Handle, Console.Id);
        }

        public int GamesPlayed { get { return Stats.GamesPlayed; } }
        public int GamesWon { get { return Stats.GamesWon; } }
        public int GamesDrawn { get { return Stats.GamesDrawn; } }
        public int GamesLost { get { return Stats.GamesLost; } }
        public int SkillPoints { get { return Stats.SkillPoints; } }
        public double GamesWinPercentage { get { return Percentage(GamesWon); } }
        public double GamesDrawPercentage { get { return Percentage(GamesDrawn); } }
        public double GamesLostPercentage { get { return Percentage(GamesLost); } }

        public float AveragePossesion { get { return Stats.AveragePossesion; } }
        public float GoalsPrGame { get { return Stats.GoalsPrGame; } }
        public float ShotsForPrGame { get { return Stats.ShotsForPrGame; } }
        public float ShotsAgainstPrGame { get { return Stats.ShotsAgainstPrGame; } }
        public float TackleSuccess { get { return Stats.TackleSuccess; } }
        public float PassingSuccess { get { return Stats.PassingSuccess; } }
        public float FoulsPrGame { get { return Stats.FoulsPrGame; } }
        public float BookingsPrGame { get { return Stats.BookingsPrGame; } }
        public float CornersPrGame { get { return Stats.CornersPrGame; } }
        public float OffsidesPrGame { get { return Stats.OffsidesPrGame; } }

        /// <summary>Form: the results of the latest matches, and their points (3 a win, 1 a draw).</summary>
        public int LatestMatchesWon { get { return CountResults("W"); } }
        public int LatestMatcheDrawn { get { return CountResults("D"); } }
        public int LatestMatchesLost { get { return CountResults("L"); } }
        public int LatestMatchesPoints { get { return 3 * LatestMatchesWon + LatestMatcheDrawn; } }

        private double Percentage(int games)
        {
            return GamesPlayed == 0 ? 0 : 100.0 * games / GamesPlayed;
        }

        private int CountResults(string result)
        {
            return PlayerResults == null ? 0 : PlayerResults.Count(r => r.Result == result);
        }
    }
}
