/*
 * Code-behind for the about page; its review handler opens the phone's marketplace review screen.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace ScoreTracker.FifaClient.Views
{
	public partial class AboutView : PhoneApplicationPage
	{
		public AboutView()
		{
			InitializeComponent();			
		}

		private void ReviewClick(object sender, RoutedEventArgs e)
		{
			var marketplaceReviewTask = new MarketplaceReviewTask();
			marketplaceReviewTask.Show();
		}
	}
}
