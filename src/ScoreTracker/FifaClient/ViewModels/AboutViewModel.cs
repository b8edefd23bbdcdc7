/*
 * Exposes two commands for the about page. One opens the given URL in the phone's browser. The
 * other opens an email to the given address with a fixed subject line.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Phone.Tasks;


namespace ScoreTracker.FifaClient.ViewModels
{
	public class AboutViewModel : ViewModelBase
	{
		public AboutViewModel()
		{
			InvokeUrlCommand = new RelayCommand<string>(HandleUrl);
			SendEmailCommand = new RelayCommand<string>(SendEmail);
		}

		/// <summary>
		/// Show only opens the compose screen; the user still edits and sends the message.
		/// </summary>
		private void SendEmail(string email)
		{
			var emailComposeTask = new EmailComposeTask();

			emailComposeTask.To = email;
			emailComposeTask.Subject = "FIFA 12 Tracker feedback";

			emailComposeTask.Show();
		}

		private void HandleUrl(string url)
		{
			var webBrowserTask = new WebBrowserTask{URL = url};
			webBrowserTask.Show();
		}


		#region Property
		public ICommand SendEmailCommand { get; set; }
		public ICommand InvokeUrlCommand { get; set; }
		#endregion
	}
}
