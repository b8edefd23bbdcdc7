/*
 * Drives the phone app through one shared emulator by typed commands and asserts on the page text
 * it renders or on the extra output it shows. The static constructor points app storage at a
 * temporary directory, starts the result server as the web proxy and launches the emulator once.
 * Each test's constructor then clears the shared data model, which outlives single tests. Helpers
 * return the current page, only the output added by a set of commands, or the number of a list
 * row. RunProcess runs a separate emulator process on its own storage to check what survives a
 * restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using PhoneEmulator;
using ScoreTracker.FifaClient.Converters;
using ScoreTracker.FifaClient.Model;
using VelnoNor.FifaTracker;
using VelnoNor.FifaTracker.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FifaTracker.Tests
{
    /// <summary>
    /// The app launched once in the emulator, with the web stand-in as its proxy and a new isolated
    /// storage. Each test starts with no players and Xbox 360 as the default console.
    /// </summary>
    public abstract class PhoneTest
    {
        /// <summary>
        /// Shared by every test and set only in the static constructor, which is why parallel test
        /// runs are turned off above.
        /// </summary>
        private static readonly Emulator Emulator;
        /// <summary>
        /// The server's actual URL, kept so RunProcess can hand the same server to child processes
        /// as http_proxy.
        /// </summary>
        private static readonly string Proxy;

        static PhoneTest()
        {
            // Set before the emulator launches, so the app's storage lands in a fresh temporary
            // directory.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            // Port 0 lets the OS pick a free port; the real address is read from server.Urls only
            // after StartAsync has finished.
            var server = ResultServer.Server.Create("--urls", "http://127.0.0.1:0");
            server.StartAsync().Wait();
            Proxy = server.Urls.First();
            // Sends this process's web requests through the result server rather than to the
            // network.
            WebRequest.DefaultWebProxy = new WebProxy(Proxy);
            Emulator = Emulator.Launch(typeof(App).Assembly);
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test even
        /// though the emulator and DataModel.Current persist.
        /// </summary>
        protected PhoneTest()
        {
            DataModel.Current.Players.Clear();
            DataModel.Current.RecentlyViewedPlayers.Clear();
            AppSettings.PreferredConsole = Consoles.XBox360;
        }

        /// <summary>Runs the commands as typed into the emulator and returns the page then shown.</summary>
        protected static string Run(params string[] commands)
        {
            foreach (var command in commands)
                Emulator.Run(command);
            return Emulator.Screen();
        }

        /// <summary>What the phone showed besides the page (messages, tasks, tiles) while the commands ran.</summary>
        protected static string Shown(params string[] commands)
        {
            // Counts output entries before running and returns only the later ones, e.g. with 5
            // entries before and 2 added, Skip(5) yields just those 2, joined by newlines.
            var start = Emulator.Output.Count;
            Run(commands);
            return string.Join("\n", Emulator.Output.Skip(start));
        }

        protected static string Details(string handle, string console)
        {
            // Handle and console go into the query string unescaped.
            return Run("go /Views/DetailsPage.xaml?playerHandle=" + handle + "&console=" + console);
        }

        protected static void Track(string handle, string console)
        {
            Details(handle, console);
            Run("tap track");
        }

        /// <summary>The number of the first list item that shows text.</summary>
        protected static int Item(string screen, string text)
        {
            // Takes the first line that starts with a digit and contains the text, and parses what
            // comes before its first '.', e.g. "2. [NetBuster] PS3" gives 2; First throws if no
            // line matches.
            return int.Parse(screen.Split('\n').First(l => l.Contains(text) && char.IsDigit(l[0])).Split('.')[0]);
        }

        /// <summary>Runs a second emulator process on the given storage, fed the commands on standard input.</summary>
        protected static string RunProcess(string storage, string input, string arguments = "")
        {
            // Runs the emulator host on the app assembly from the test output directory, with the
            // given storage and the shared proxy.
            var start = new ProcessStartInfo("dotnet", "Phone.dll FifaTracker.dll " + arguments) { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            start.Environment["XDG_DATA_HOME"] = storage;
            start.Environment["http_proxy"] = Proxy;
            using (var process = Process.Start(start))
            {
                process.StandardInput.Write(input);
                // Closing standard input ends the command stream; with empty input the process
                // gets an immediate end of input.
                process.StandardInput.Close();
                // Reading to the end waits until the process closes its output.
                return process.StandardOutput.ReadToEnd();
            }
        }
    }

    public class FeatureTests : PhoneTest
    {
        [Fact]
        public void StartShowsRankingRecentPlayersAndNews()
        {
            var screen = Run("go /MainPage.xaml");
            Assert.Contains("ranking", screen);
            Assert.Contains("recent", screen);
            Assert.Contains(". [Skill moves that work online]", screen);
        }

        [Fact]
        public void LookUpShowsStatsAndMatchesFromTheService()
        {
            // A full lookup: type the gamertag, choose the console, tap find; the results come
            // from the result server.
            var screen = Run("go /Views/AddPlayerView.xaml", "type HandleTextBox Zizou77", "check Xbox 360", "tap find");
            Assert.Contains("=== DetailsPage", screen);
            Assert.Contains("skill points: 1480", screen);
            Assert.Contains("games: 3", screen);
            Assert.Contains("1. L Real Madrid 1 3 Liverpool KingKenny", screen);
            Assert.Contains("3. W Real Madrid 1 0 Liverpool KingKenny", screen);
        }

        [Fact]
        public void LookUpOfAnEmptyOrUnknownGamertag()
        {
            // With no gamertag typed, tapping find leaves the app on the same view.
            Assert.Contains("=== AddPlayerView", Run("go /Views/AddPlayerView.xaml", "tap find"));
            var shown = Shown("type HandleTextBox Nobody", "key Enter");
            // Single checks that the not-found message is shown exactly once for one Enter.
            Assert.Single(shown.Split('\n'), l => l.Contains("gametag: Nobody was not found"));
        }

        [Fact]
        public void OpponentOpensOnTheSameConsole()
        {
            Details("KingKenny", "ps3");
            var screen = Run("tap #1");
            // Line endings are normalised so the three-line match works on either newline style.
            Assert.Contains("NetBuster\nPS3\nskill points: 1710", screen.Replace("\r", ""));
        }

        [Fact]
        public void TrackingTwiceSaysAlreadyTracked()
        {
            Details("PitchWizard", "360");
            Assert.Contains("PitchWizard is now being tracked", Shown("tap track"));
            Assert.Contains("PitchWizard is already being tracked", Shown("tap track"));
            var screen = Run("go /MainPage.xaml");
            // The same handle tapped from the recent list on the main page must also report it as
            // already tracked.
            Assert.Contains("already being tracked", Shown("tap track #" + Item(screen, "[PitchWizard] Xbox 360 [track]")));
        }

        [Fact]
        public void TrackingARecentPlayerThenDeletingAndRemovingIt()
        {
            Details("NetBuster", "ps3");
            var screen = Run("go /MainPage.xaml");
            // Tracking from the recent row adds a ranking row with points, while the recent row
            // stays and is later removed separately.
            screen = Run("tap track #" + Item(screen, "[NetBuster] PS3"));
            Assert.Contains("[NetBuster] 1710 points", screen);
            screen = Run("tap delete #" + Item(screen, "[NetBuster] 1710 points"));
            Assert.DoesNotContain("points", screen);
            screen = Run("tap remove #" + Item(screen, "[NetBuster] PS3"));
            Assert.DoesNotContain("NetBuster", screen);
        }

        [Fact]
        public void RefreshRanksTrackedPlayersBySkillPoints()
        {
            // Players are added straight to the service with no stats; only the refresh fetches
            // points, ordered 1620, 1555, 1480 from highest down.
            foreach (var handle in new[] { "Zizou77", "KingKenny", "PitchWizard" })
                PlayerService.Instance.Add(new Player { Handle = handle, Console = Consoles.XBox360 });
            var screen = Run("go /MainPage.xaml", "tap refresh");
            Assert.Contains("1. [KingKenny] 1620 points", screen);
            Assert.Contains("2. [PitchWizard] 1555 points", screen);
            Assert.Contains("3. [Zizou77] 1480 points", screen);
        }

        [Fact]
        public void RefreshOnePlayer()
        {
            Details("Zizou77", "360");
            // Clearing the stats makes the open page show 0 until refresh fetches them again;
            // Run() with no commands only reads the screen.
            PlayerService.Instance.GetPlayer("Zizou77").Stats = new PlayerStats();
            Assert.Contains("skill points: 0", Run());
            Assert.Contains("skill points: 1480", Run("tap refresh"));
        }

        [Fact]
        public void CompareMarksTheBetterSideAndNeitherOnATie()
        {
            // Both players are viewed so KingKenny appears in the compare list; the last one
            // viewed, Zizou77, is the side being compared.
            Details("KingKenny", "360");
            Details("Zizou77", "360");
            var screen = Run("tap compare");
            Assert.Contains("compare Zizou77 with", screen);
            screen = Run("tap #" + Item(screen, "KingKenny")).Replace("\r", "");
            Assert.Contains("Zizou77\nagainst KingKenny", screen);
            // [x] marks the better value; lost games tie at 1 and 1 so neither is marked, and for
            // shots against the lower 5.4 wins.
            Assert.Contains("Won [ ] 1 [x] 2", screen);
            Assert.Contains("Drawn [x] 1 [ ] 0", screen);
            Assert.Contains("Lost [ ] 1 [ ] 1", screen);
            Assert.Contains("Points [ ] 4 [x] 6", screen);
            Assert.Contains("Shots against [ ] 6.8 [x] 5.4", screen);
            // Opening the compare view without its parameters throws KeyNotFoundException, which
            // Run lets through.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => Run("go /Views/CompareView.xaml"));
        }

        [Fact]
        public void DefaultConsoleIsKeptAndPreselected()
        {
            Run("go /Views/SettingsView.xaml", "check PS3");
            // The choice is stored under the key "PreferredConsole" with the console id "ps3".
            Assert.Equal("ps3", Storage.GetValue<VelnoNor.FifaTracker.Console>("PreferredConsole", null).Id);
            var screen = Run("go /Views/AddPlayerView.xaml");
            Assert.Contains("( ) Xbox 360", screen);
            Assert.Contains("(o) PS3", screen);
        }

        [Fact]
        public void AboutPageOpensSiteMailAndStore()
        {
            // One Shown call collects the output of all three taps.
            var shown = Shown("go /Views/AboutView.xaml", "tap web site", "tap send feedback", "tap review");
            Assert.Contains("browser: http://fifatracker.example.com/", shown);
            Assert.Contains("e-mail to feedback@fifatracker.example.com: FIFA 12 Tracker feedback", shown);
            Assert.Contains("store: review this app", shown);
        }

        [Fact]
        public void NewsItemOpensInTheBrowser()
        {
            Run("go /MainPage.xaml");
            Assert.Contains("browser: http://www.fifagameguide.com/tips/skill-moves/", Shown("tap Skill moves that work online"));
        }

        [Fact]
        public void PinnedTileOnceAndRefreshedByTheAgent()
        {
            PlayerService.Instance.Add(new Player { Handle = "PitchWizard", Console = Consoles.Ps3 });
            var screen = Run("go /MainPage.xaml");
            var item = Item(screen, "[PitchWizard]");
            Assert.Contains("tile pinned: PitchWizard | PS3", Shown("tap pin to start #" + item));
            // Pinning the same player again must show no second pinned tile.
            Assert.DoesNotContain("tile pinned", Shown("tap pin to start #" + item));
            var shown = Shown("agent");
            // The background agent run refreshes the pinned tile with fetched points.
            Assert.Contains("tile updated: PitchWizard | PS3 | 1500 points", shown);
            Assert.Contains("agent: complete", shown);
        }

        [Fact]
        public void PlayersAreFoundAgainAfterDeactivatingOrClosing()
        {
            Track("KingKenny", "ps3");
            Run("deactivate");
            // After deactivation, storage holds a DataModel with just the tracked player.
            Assert.Equal("KingKenny", Storage.GetValue<DataModel>("DataModel", null).Players.Single().Handle);

            // One storage directory shared by three separate processes, so each run sees what the
            // earlier one saved.
            var storage = Directory.CreateTempSubdirectory().FullName;
            RunProcess(storage, "go /Views/DetailsPage.xaml?playerHandle=NetBuster&console=ps3\ntap track\n");
            var output = RunProcess(storage, "");
            Assert.Contains("1. [NetBuster] 1710 points", output);
            // After a restart NetBuster is both ranked (row 1) and in the recent list (row 2).
            Assert.Contains("2. [NetBuster] PS3", output);
            // The "activated" argument starts the process in its activation path, and the details
            // page still loads the matches.
            Assert.Contains("1. D Manchester United 2 2 Liverpool KingKenny", RunProcess(storage, "go /Views/DetailsPage.xaml?playerHandle=NetBuster&console=ps3\n", "activated"));
        }
    }

    public class RuleTests : PhoneTest
    {
        [Fact]
        public void PercentagesAreZeroWithoutGames()
        {
            var player = new Player();
            Assert.Equal(0, player.GamesWinPercentage);
            // 3 of 4 games won gives 75, 0 drawn gives 0 and 1 lost gives 25; a new player with no
            // stats reports 0.
            player.Stats = new PlayerStats { GamesPlayed = 4, GamesWon = 3, GamesLost = 1 };
            Assert.Equal(75, player.GamesWinPercentage);
            Assert.Equal(0, player.GamesDrawPercentage);
            Assert.Equal(25, player.GamesLostPercentage);
        }

        [Fact]
        public void RecentListHoldsEachHandleOnceNewestFirst()
        {
            Details("KingKenny", "360");
            Details("Zizou77", "360");
            // Viewing KingKenny again moves it to the front without adding a second entry.
            Details("KingKenny", "360");
            Run("tap refresh");
            Assert.Equal(new[] { "KingKenny", "Zizou77" }, DataModel.Current.RecentlyViewedPlayers.Select(p => p.Handle));
        }

        [Fact]
        public void LookupTakesTrackedPlayersBeforeRecentOnes()
        {
            var tracked = new Player { Handle = "NetBuster", Console = Consoles.Ps3 };
            PlayerService.Instance.Add(tracked);
            DataModel.Current.RecentlyViewedPlayers.Add(new Player { Handle = "NetBuster", Console = Consoles.Ps3 });
            // A recent entry with the same handle is not returned; both calls give back the
            // tracked instance itself.
            Assert.Same(tracked, PlayerService.Instance.GetAllPlayers().Single());
            Assert.Same(tracked, PlayerService.Instance.GetPlayer("NetBuster"));
        }

        [Fact]
        public void ResultColours()
        {
            var converter = new ResultToColorConverter();
            var resources = Application.Current.Resources;
            // Assert.Same checks that the converter returns the app's own brush resources for W, D
            // and L, not copies.
            Assert.Same(resources["GreenBrush"], converter.Convert("W", null, null, null));
            Assert.Same(resources["SemiDarkBrush"], converter.Convert("D", null, null, null));
            Assert.Same(resources["RedBrush"], converter.Convert("L", null, null, null));
        }
    }
}
