/*
 * Persists any XML-serializable value under a string key, one file per key in the Data folder of
 * isolated storage. GetValue returns the given default when the file is absent, and SetValue
 * overwrites the file.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using VelnoNor.FifaTracker.Utilities;

namespace VelnoNor.FifaTracker
{
    /// <summary>
    /// Values kept by key in the app's isolated storage, one XML file a key.
    /// </summary>
    public static class Storage
    {
        public static T GetValue<T>(string key, T defaultValue)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(PathOf(key)))
                    return defaultValue;
                using (var stream = store.OpenFile(PathOf(key), FileMode.Open))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// CreateFile replaces an existing file, and the Data folder has to exist already, which
        /// IsolatedStorageHelper.CreateFolderStructure ensures.
        /// </summary>
        public static void SetValue<T>(string key, T value)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(PathOf(key)))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        private static string PathOf(string key)
        {
            // For example, the key DataModel gives Data/DataModel.xml.
            return IsolatedStorageHelper.DataFolder + "/" + key + ".xml";
        }
    }
}
