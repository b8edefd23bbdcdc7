/*
 * Holds two app-wide preferences in static properties, loaded from Storage when the class is first
 * used, with true and Consoles.XBox360 as defaults. Each setter updates the cached field and
 * writes the value back to Storage under the same key.
 */
using ScoreTracker.FifaClient.Helpers;
using VelnoNor.FifaTracker;
namespace ScoreTracker.FifaClient.Model
{
	public static class AppSettings
	{
		static AppSettings()
		{
			IsXboxPreferred = Storage.GetValue("IsXboxPreferred", true);
			PreferredConsole = Storage.GetValue("PreferredConsole", Consoles.XBox360);
		}


		static bool _isXboxPreferred;
		public static bool IsXboxPreferred
		{
			get
			{
				return _isXboxPreferred;
			}
			set
			{
				_isXboxPreferred = value;
				Storage.SetValue("IsXboxPreferred", value);
			}
		}

		static Console _preferredConsole;

		public static Console PreferredConsole
		{
			get
			{
				return _preferredConsole;
			}
			set
			{
				_preferredConsole = value;
				Storage.SetValue("PreferredConsole", value);
			}
		}

	}
}
