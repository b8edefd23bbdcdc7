/*
 * Code-behind for the comparison page. It reads the player1 and player2 handles from the query
 * string, looks both up in PlayerService and binds a CompareViewModel to them.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using VelnoNor.FifaTracker.Client.ViewModel;

namespace VelnoNor.FifaTracker.Client.Views
{
	public partial class CompareView : PhoneApplicationPage
	{
		public CompareView()
		{
			InitializeComponent();
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			var id1 = NavigationContext.QueryString["player1"];
			var id2 = NavigationContext.QueryString["player2"];

			var player1 = PlayerService.Instance.GetPlayer(id1);
			var player2 = PlayerService.Instance.GetPlayer(id2);

			DataContext = new CompareViewModel(player1, player2);

		}
	}
}
