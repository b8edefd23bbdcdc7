using System;
using System.Linq;
using Microsoft.Phone.Shell;

namespace VelnoNor.FifaTracker.Utilities
{
    /// <summary>
    /// Pins a player to start: a tile with the player's skill points that opens the details page.
    /// </summary>
    public class TileHelper
    {
        public void CreatePlayerTile(Player player)
        {
            var uri = GetPlayerUri(player);
            if (ShellTile.ActiveTiles.Any(t => t.NavigationUri == uri))
                return;
            ShellTile.Create(uri, CreateTileData(player));
        }

        public static Uri GetPlayerUri(Player player)
        {
            return new Uri("/Views/DetailsPage.xaml?playerHandle=" + Uri.EscapeDataString(player.Handle) + "&console=" + player.Console.Id, UriKind.Relative);
        }

        public static StandardTileData CreateTileData(Player player)
        {
            return new StandardTileData { Title = player.Handle, BackTitle = player.Console.Name, BackContent = player.SkillPoints + " points" };
        }
    }
}
