/*
 * Builds a side-by-side comparison of two players as three groups of rows: recent form, career
 * totals and per-game match statistics. Each row carries an attribute label, both players' values
 * and an IsBetter flag per player. The flag comes from a strict comparison, so a tie leaves both
 * flags false and at most one side is marked. Most rows treat the higher value as better, while
 * losses, loss percentage, shots against, fouls, bookings and offsides treat the lower value as
 * better. All three groups are computed once, in the constructor.
 */
using System;
using VelnoNor.FifaTracker.Comparer;
using VelnoNor.FifaTracker.Events;
using ScoreTracker.FifaClient.ViewModels;
using VelnoNor.FifaTracker.Utilities;

namespace VelnoNor.FifaTracker.Client.ViewModel
{
    public class CompareViewModel
    {
        #region Constructors

        /// <summary>
        /// Both players must be non-null, since every Compare method reads their properties at
        /// once. The groups are filled only here, so assigning Player1 or Player2 later leaves
        /// Form, Total and Stats describing the original pair.
        /// </summary>
        public CompareViewModel(Player player1, Player player2)
        {
            Player1 = player1;
            Player2 = player2;

            Form = CompareForm(Player1, Player2);
            Total = CompareTotal(Player1, Player2);
            Stats = CompareStats(Player1, Player2);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Stored for binding; no method here reads them after the constructor has run.
        /// </summary>
        public Player Player1 { get; set; }
        public Player Player2 { get; set; }

        /// <summary>
        /// Each group keeps its rows in the order the Compare methods add them to Items.
        /// </summary>
        public ComparerGroup Form { get; set; }
        public ComparerGroup Total { get; set; }
        public ComparerGroup Stats { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Compares recent form: wins, draws, losses and points. For example, 5 wins against 3
        /// marks player 1 better, and 2 losses against 4 also marks player 1 better because the
        /// loss row uses less-than.
        /// </summary>
        private ComparerGroup CompareForm(Player player1, Player player2)
        {
            // The rows rely on PlayerCompareItem creating its own Player1 and Player2 entries,
            // because they are used right after construction without being assigned.
            var won = new PlayerCompareItem()
                          {
                              Attribute = "Won"
                          };
            won.Player1.Value = player1.LatestMatchesWon;
            won.Player2.Value = player2.LatestMatchesWon;
            // Both flags are computed from the stored values rather than from the Player
            // properties, so each row's flags always match the values it shows.
            won.Player1.IsBetter = won.Player1.Value > won.Player2.Value;
            won.Player2.IsBetter = won.Player2.Value > won.Player1.Value;

            var draw = new PlayerCompareItem()
            {
                Attribute = "Drawn"
            };
            draw.Player1.Value = player1.LatestMatcheDrawn;
            draw.Player2.Value = player2.LatestMatcheDrawn;
            // Draws count as better when higher, the same direction as wins and points.
            draw.Player1.IsBetter = draw.Player1.Value > draw.Player2.Value;
            draw.Player2.IsBetter = draw.Player2.Value > draw.Player1.Value;

            var lost = new PlayerCompareItem()
            {
                Attribute = "Lost"
            };
            lost.Player1.Value = player1.LatestMatchesLost;
            lost.Player2.Value = player2.LatestMatchesLost;
            // Loss rows invert the comparison; with 3 against 3 neither side is marked.
            lost.Player1.IsBetter = lost.Player1.Value < lost.Player2.Value;
            lost.Player2.IsBetter = lost.Player2.Value < lost.Player1.Value;

            var points = new PlayerCompareItem()
            {
                Attribute = "Points"
            };
            // Points here read LatestMatchesPoints; 0 against 0 marks neither side.
            points.Player1.Value = player1.LatestMatchesPoints;
            points.Player2.Value = player2.LatestMatchesPoints;
            points.Player1.IsBetter = points.Player1.Value > points.Player2.Value;
            points.Player2.IsBetter = points.Player2.Value > points.Player1.Value;


            // The nested Items initializer calls Add on the collection the new ComparerGroup
            // already holds, so that collection must exist once the group is constructed; rows go
            // in as won, drawn, lost, points.
            return new ComparerGroup()
            {
                Items =
                    {
                        won,
                        draw,
                        lost,
                        points
                    }
            };
        }

        /// <summary>
        /// Compares career totals in the fixed order games played, won, win %, drawn, draw %, lost,
        /// loss %, points. Games played, wins, draws and their percentages all count as better when
        /// higher.
        /// </summary>
        private ComparerGroup CompareTotal(Player player1, Player player2)
        {
            var games = new PlayerCompareItem()
                            {
                                Attribute = "Games Played"
                            };
            games.Player1.Value = player1.GamesPlayed;
            games.Player2.Value = player2.GamesPlayed;
            // For example, 40 games played against 25 sets only Player1.IsBetter.
            games.Player1.IsBetter = games.Player1.Value > games.Player2.Value;
            games.Player2.IsBetter = games.Player2.Value > games.Player1.Value;

            var won = new PlayerCompareItem()
                          {
                              Attribute = "Won"
                          };
            won.Player1.Value = player1.GamesWon;
            won.Player2.Value = player2.GamesWon;
            won.Player1.IsBetter = won.Player1.Value > won.Player2.Value;
            won.Player2.IsBetter = won.Player2.Value > won.Player1.Value;


            var winPercentage = new PlayerCompareItem()
            {
                Attribute = "Win %"
            };
            // Percentages are cast to float before they are stored and compared, so values
            // differing only beyond about seven significant digits can become equal after the
            // cast, leaving both IsBetter flags false.
            winPercentage.Player1.Value = (float)player1.GamesWinPercentage;
            winPercentage.Player2.Value = (float)player2.GamesWinPercentage;
            winPercentage.Player1.IsBetter = winPercentage.Player1.Value > winPercentage.Player2.Value;
            winPercentage.Player2.IsBetter = winPercentage.Player2.Value > winPercentage.Player1.Value;

            var draw = new PlayerCompareItem()
            {
                Attribute = "Drawn"
            };
            draw.Player1.Value = player1.GamesDrawn;
            draw.Player2.Value = player2.GamesDrawn;
            draw.Player1.IsBetter = draw.Player1.Value > draw.Player2.Value;
            draw.Player2.IsBetter = draw.Player2.Value > draw.Player1.Value;

            var drawPercentage = new PlayerCompareItem()
            {
                Attribute = "Draw %"
            };
            drawPercentage.Player1.Value = (float)player1.GamesDrawPercentage;
            drawPercentage.Player2.Value = (float)player2.GamesDrawPercentage;
            drawPercentage.Player1.IsBetter = drawPercentage.Player1.Value > drawPercentage.Player2.Value;
            drawPercentage.Player2.IsBetter = drawPercentage.Player2.Value > drawPercentage.Player1.Value;

            var lost = new PlayerCompareItem()
            {
                Attribute = "Lost"
            };
            lost.Player1.Value = player1.GamesLost;
            lost.Player2.Value = player2.GamesLost;
            // Lost and loss % reward the lower value; for example, 10 losses against 12 marks
            // player 1 better.
            lost.Player1.IsBetter = lost.Player1.Value < lost.Player2.Value;
            lost.Player2.IsBetter = lost.Player2.Value < lost.Player1.Value;

            var losePercentage = new PlayerCompareItem()
            {
                Attribute = "Loss %"
            };
            losePercentage.Player1.Value = (float)player1.GamesLostPercentage;
            losePercentage.Player2.Value = (float)player2.GamesLostPercentage;
            losePercentage.Player1.IsBetter = losePercentage.Player1.Value < losePercentage.Player2.Value;
            losePercentage.Player2.IsBetter = losePercentage.Player2.Value < losePercentage.Player1.Value;

            var skillPoints = new PlayerCompareItem()
            {
                Attribute = "Points"
            };
            // The Points row in this group reads SkillPoints, unlike the form group's Points row,
            // which reads LatestMatchesPoints.
            skillPoints.Player1.Value = player1.SkillPoints;
            skillPoints.Player2.Value = player2.SkillPoints;
            skillPoints.Player1.IsBetter = skillPoints.Player1.Value > skillPoints.Player2.Value;
            skillPoints.Player2.IsBetter = skillPoints.Player2.Value > skillPoints.Player1.Value;


            return new ComparerGroup()
            {
                Items =
                    {
                        games,
                        won,
                        winPercentage,
                        draw,
                        drawPercentage,
                        lost,
                        losePercentage,
                        skillPoints
                    }
            };
        }

        /// <summary>
        /// Compares per-game statistics. Possession, goals, shots for, tackle success, passing
        /// success and corners are better when higher; shots against, fouls, bookings and offsides
        /// are better when lower.
        /// </summary>
        private ComparerGroup CompareStats(Player player1, Player player2)
        {
            var possesion = new PlayerCompareItem
                                {
                                    Attribute = "Possesion %"
                                };
            possesion.Player1.Value = player1.AveragePossesion;
            possesion.Player2.Value = player2.AveragePossesion;
            possesion.Player1.IsBetter = possesion.Player1.Value > possesion.Player2.Value;
            possesion.Player2.IsBetter = possesion.Player2.Value > possesion.Player1.Value;

            var goals = new PlayerCompareItem
                            {
                                Attribute = "Goals scored"
                            };
            goals.Player1.Value = player1.GoalsPrGame;
            goals.Player2.Value = player2.GoalsPrGame;
            goals.Player1.IsBetter = goals.Player1.Value > goals.Player2.Value;
            goals.Player2.IsBetter = goals.Player2.Value > goals.Player1.Value;

            var shotsFor = new PlayerCompareItem
                               {
                                   Attribute = "Shots for"
                               };
            shotsFor.Player1.Value = player1.ShotsForPrGame;
            shotsFor.Player2.Value = player2.ShotsForPrGame;
            shotsFor.Player1.IsBetter = shotsFor.Player1.Value > shotsFor.Player2.Value;
            shotsFor.Player2.IsBetter = shotsFor.Player2.Value > shotsFor.Player1.Value;

            var shotsAgainst = new PlayerCompareItem
                                   {
                                       Attribute = "Shots against"
                                   };
            shotsAgainst.Player1.Value = player1.ShotsAgainstPrGame;
            shotsAgainst.Player2.Value = player2.ShotsAgainstPrGame;
            // For example, 4.2 shots against versus 5.0 marks player 1 better, since the lower
            // figure wins this row.
            shotsAgainst.Player1.IsBetter = shotsAgainst.Player1.Value < shotsAgainst.Player2.Value;
            shotsAgainst.Player2.IsBetter = shotsAgainst.Player2.Value < shotsAgainst.Player1.Value;

            var tackleSuccess = new PlayerCompareItem
                                    {
                                        Attribute = "Tackle success %"
                                    };
            // Tackle and passing success are stored as read, with no cast, unlike the percentage
            // rows of the totals group.
            tackleSuccess.Player1.Value = player1.TackleSuccess;
            tackleSuccess.Player2.Value = player2.TackleSuccess;
            tackleSuccess.Player1.IsBetter = tackleSuccess.Player1.Value > tackleSuccess.Player2.Value;
            tackleSuccess.Player2.IsBetter = tackleSuccess.Player2.Value > tackleSuccess.Player1.Value;

            var passingSuccess = new PlayerCompareItem
                                     {
                                         Attribute = "Passing success %"
                                     };
            passingSuccess.Player1.Value = player1.PassingSuccess;
            passingSuccess.Player2.Value = player2.PassingSuccess;
            passingSuccess.Player1.IsBetter = passingSuccess.Player1.Value > passingSuccess.Player2.Value;
            passingSuccess.Player2.IsBetter = passingSuccess.Player2.Value > passingSuccess.Player1.Value;

            var fouls = new PlayerCompareItem
                            {
                                Attribute = "Fouls"
                            };
            fouls.Player1.Value = player1.FoulsPrGame;
            fouls.Player2.Value = player2.FoulsPrGame;
            // Fouls, bookings and offsides use less-than like shots against; 1.5 fouls against 2.0
            // marks player 1 better.
            fouls.Player1.IsBetter = fouls.Player1.Value < fouls.Player2.Value;
            fouls.Player2.IsBetter = fouls.Player2.Value < fouls.Player1.Value;

            var bookings = new PlayerCompareItem
                               {
                                   Attribute = "Bookings"
                               };
            bookings.Player1.Value = player1.BookingsPrGame;
            bookings.Player2.Value = player2.BookingsPrGame;
            bookings.Player1.IsBetter = bookings.Player1.Value < bookings.Player2.Value;
            bookings.Player2.IsBetter = bookings.Player2.Value < bookings.Player1.Value;

            var corners = new PlayerCompareItem
                              {
                                  Attribute = "Corners"
                              };
            corners.Player1.Value = player1.CornersPrGame;
            corners.Player2.Value = player2.CornersPrGame;
            // Corners, unlike the rows around them, reward the higher value.
            corners.Player1.IsBetter = corners.Player1.Value > corners.Player2.Value;
            corners.Player2.IsBetter = corners.Player2.Value > corners.Player1.Value;

            var offsides = new PlayerCompareItem
                               {
                                   Attribute = "Offsides"
                               };
            offsides.Player1.Value = player1.OffsidesPrGame;
            offsides.Player2.Value = player2.OffsidesPrGame;
            offsides.Player1.IsBetter = offsides.Player1.Value < offsides.Player2.Value;
            offsides.Player2.IsBetter = offsides.Player2.Value < offsides.Player1.Value;

            // The ten rows go in a fixed order, from possession through offsides.
            return new ComparerGroup()
                       {
                           Items =
                               {
                                   possesion,
                                   goals,
                                   shotsFor,
                                   shotsAgainst,
                                   tackleSuccess,
                                   passingSuccess,
                                   fouls,
                                   bookings,
                                   corners,
                                   offsides
                               }
                       };

        }

        #endregion
    }
}
