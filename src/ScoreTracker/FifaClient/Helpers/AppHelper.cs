/*
 * Static helper that returns true when the platform reports any network connection as available.
 */
using System.Net.NetworkInformation;

namespace ScoreTracker.FifaClient.Helpers
{
    public class AppHelper
    {
        public static bool HasNetwork()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
                return false;

            return true;
        }
    }
}
