/*
 * Loads a map from team ids to names out of a resource packaged with the app, one "id;name" line
 * each, and answers the lookups behind TeamResult.TeamName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace VelnoNor.FifaTracker.Utilities
{
    /// <summary>
    /// The team names by id, read from the app's content file of "id;name" lines.
    /// </summary>
    public static class TeamNames
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        public static void Initialize(string path)
        {
            using (var reader = new StreamReader(Application.GetResourceStream(new Uri(path, UriKind.Relative)).Stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(';');
                    // A later line with the same id overwrites the earlier name. A line without a
                    // semicolon, or with an id that is not a number, throws.
                    Names[int.Parse(parts[0])] = parts[1];
                }
            }
        }

        public static string GetName(int teamId)
        {
            string name;
            // An unknown id leaves name null, and so does any id asked for before Initialize runs.
            Names.TryGetValue(teamId, out name);
            return name;
        }
    }
}
