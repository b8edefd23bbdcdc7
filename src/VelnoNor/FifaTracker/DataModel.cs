using System.Collections.ObjectModel;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// The players the app keeps: loaded from isolated storage on first use, written back by
    /// SaveToDisk.
    /// </summary>
    public class DataModel
    {
        private const string Key = "DataModel";
        private static DataModel _current;

        public static DataModel Current
        {
            get { return _current ?? (_current = Storage.GetValue(Key, new DataModel())); }
        }

        public ObservableCollection<Player> Players { get; set; } = new ObservableCollection<Player>();
        public ObservableCollection<Player> RecentlyViewedPlayers { get; set; } = new ObservableCollection<Player>();

        public void SaveToDisk()
        {
            Storage.SetValue(Key, this);
        }
    }
}
