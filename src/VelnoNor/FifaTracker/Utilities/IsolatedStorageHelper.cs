using System.IO.IsolatedStorage;

namespace VelnoNor.FifaTracker.Utilities
{
    /// <summary>
    /// Creates the folders in isolated storage that the app writes into.
    /// </summary>
    public class IsolatedStorageHelper
    {
        public const string DataFolder = "Data";

        public void CreateFolderStructure()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                store.CreateDirectory(DataFolder);
        }
    }
}
