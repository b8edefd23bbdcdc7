using System;

namespace ScoreTracker.FifaClient.Model.Exceptions
{
    /// <summary>
    /// Thrown when a player whose handle is already tracked is added again.
    /// </summary>
    public class PlayerAlreadyTrackedException : Exception
    {
    }
}
