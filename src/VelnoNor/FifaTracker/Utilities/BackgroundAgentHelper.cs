using Microsoft.Phone.Scheduler;

namespace VelnoNor.FifaTracker.Utilities
{
    /// <summary>
    /// Schedules the periodic task that runs the app's agent, TileAgent, in place of an earlier one.
    /// </summary>
    public class BackgroundAgentHelper
    {
        private const string TaskName = "PlayerTileAgent";

        public void Start()
        {
            if (ScheduledActionService.Find(TaskName) != null)
                ScheduledActionService.Remove(TaskName);
            ScheduledActionService.Add(new PeriodicTask(TaskName) { Description = "Shows the latest skill points of the pinned players." });
        }
    }
}
