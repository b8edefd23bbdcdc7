// Stand-in for the web servers the app reads: the results service and the news feed. It answers as
// an HTTP proxy on 127.0.0.1, so the app keeps its real addresses; stats and matches are computed
// from players.json.
using System.Text.Json;
using System.Xml.Linq;

namespace ResultServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var folder = AppContext.BaseDirectory;
            var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "players.json"))).RootElement;
            app.MapGet("/feed/rss/", () => Results.Text(File.ReadAllText(Path.Combine(folder, "feed.xml")), "application/rss+xml"));
            JsonElement Find(string console, string handle) => data.GetProperty("players").EnumerateArray()
                .FirstOrDefault(p => p.GetProperty("console").GetString() == console && p.GetProperty("handle").GetString() == handle);
            app.MapGet("/stats/{console}/{handle}", (string console, string handle) =>
            {
                var player = Find(console, handle);
                if (player.ValueKind == JsonValueKind.Undefined)
                    return Results.NotFound();
                var results = Matches(data, console, handle).ToList();
                var stats = new XElement("PlayerStats",
                    new XElement("GamesPlayed", results.Count),
                    new XElement("GamesWon", results.Count(m => m.Result == "W")),
                    new XElement("GamesDrawn", results.Count(m => m.Result == "D")),
                    new XElement("GamesLost", results.Count(m => m.Result == "L")),
                    new XElement("GoalsPrGame", results.Count == 0 ? 0 : Math.Round(results.Average(m => m.Goals), 2)),
                    player.GetProperty("stats").EnumerateObject().Select(p => new XElement(p.Name, p.Value.GetRawText())));
                return Results.Text(stats.ToString(), "text/xml");
            });
            app.MapGet("/matches/{console}/{handle}", (string console, string handle) =>
            {
                return Find(console, handle).ValueKind == JsonValueKind.Undefined ? Results.NotFound()
                    : Results.Text(new XElement("ArrayOfPlayerResult", Matches(data, console, handle).Select(m => m.Xml)).ToString(), "text/xml");
            });
            return app;
        }

        /// <summary>The player's matches on that console from the player's side, newest first.</summary>
        private static IEnumerable<(string Result, int Goals, XElement Xml)> Matches(JsonElement data, string console, string handle)
        {
            return data.GetProperty("matches").EnumerateArray()
                .Where(m => m.GetProperty("console").GetString() == console)
                .Select(m => m.GetProperty("home").GetProperty("handle").GetString() == handle ? (m, "home", "away") : (m, "away", "home"))
                .Where(s => s.m.GetProperty(s.Item2).GetProperty("handle").GetString() == handle)
                .OrderByDescending(s => s.m.GetProperty("date").GetString())
                .Select(s =>
                {
                    var own = s.m.GetProperty(s.Item2);
                    var other = s.m.GetProperty(s.Item3);
                    var goals = own.GetProperty("goals").GetInt32() - other.GetProperty("goals").GetInt32();
                    var result = goals > 0 ? "W" : goals == 0 ? "D" : "L";
                    return (result, own.GetProperty("goals").GetInt32(), new XElement("PlayerResult",
                        new XElement("Date", s.m.GetProperty("date").GetString()),
                        new XElement("Result", result), Team("PlayerTeam", own), Team("OpponentTeam", other)));
                });
        }

        private static XElement Team(string name, JsonElement side)
        {
            return new XElement(name,
                new XElement("Handle", side.GetProperty("handle").GetString()),
                new XElement("TeamId", side.GetProperty("team").GetInt32()),
                new XElement("Goals", side.GetProperty("goals").GetInt32()));
        }
    }
}
