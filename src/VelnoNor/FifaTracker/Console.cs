namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// A console that the results service keeps players for; the Id is what the service and the
    /// page addresses use.
    /// </summary>
    public class Console
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public static class Consoles
    {
        public static readonly Console XBox360 = new Console { Id = "360", Name = "Xbox 360" };
        public static readonly Console Ps3 = new Console { Id = "ps3", Name = "PS3" };
        public static readonly Console PC = new Console { Id = "pc", Name = "PC" };
    }
}
