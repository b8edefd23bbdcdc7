/*
 * Code-behind for choosing a second player to compare with the one named by player1 in the query
 * string. Picking an entry opens the compare page with both handles escaped into its query string.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using VelnoNor.FifaTracker.Client.ViewModel;

namespace VelnoNor.FifaTracker.Client.Views 
{
	public partial class PlayerPickerView : PhoneApplicationPage
	{
		public PlayerPickerView()
		{
			InitializeComponent();			
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			string player1 = "";
			if(NavigationContext.QueryString.TryGetValue("player1", out player1))
			{
				DataContext = new PlayerPickerViewModel(player1);
			}
		}

		private void PlayerSelected(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			var viewModel = DataContext as PlayerPickerViewModel;
			var player2 = playerList.SelectedItem as Player;
			// SelectedItem is null when the selection is cleared, and in that case no navigation
			// happens.
			if(player2 != null)
			{
				NavigationService.Navigate(new System.Uri("/Views/CompareView.xaml?player1="+System.Uri.EscapeDataString(viewModel.Player1)+"&player2="+System.Uri.EscapeDataString(player2.Handle), System.UriKind.Relative));
			}
		}


	}
}
