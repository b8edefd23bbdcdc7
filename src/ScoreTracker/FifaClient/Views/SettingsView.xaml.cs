/*
 * Code-behind for the settings page, which only loads its XAML.
 */
using Microsoft.Phone.Controls;

namespace ScoreTracker.FifaClient.Views
{
	public partial class SettingsView : PhoneApplicationPage
	{
		public SettingsView()
		{
			InitializeComponent();
		}
	}
}
