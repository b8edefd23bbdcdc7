/*
 * Page where the user enters a player handle and picks a console, then moves to the details page
 * with both values in the query string. The Enter key and the add button both run the same
 * AddPlayer step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using ScoreTracker.FifaClient.Model;
using VelnoNor.FifaTracker;

namespace VelnoNor.FifaTracker.Client.Views
{
    using System.Windows.Input;

    public partial class AddPlayerView : PhoneApplicationPage
    {
        public AddPlayerView()
        {
            InitializeComponent();
            this.KeyDown += this.AddPlayerViewKeyDown;
            // The page is its own DataContext, so bindings in the markup resolve against the
            // page's own properties, such as IsXboxDefault.
            this.DataContext = this;
        }

        private void AddPlayerViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.AddPlayer();
            }
        }

        private void AddPlayedClick(object sender, RoutedEventArgs e)
        {
            this.AddPlayer();
        }

        public bool IsXboxDefault
        {
            get { return AppSettings.PreferredConsole.Id == Consoles.XBox360.Id; }
        }

        public bool IsPs3Default
        {
            get { return AppSettings.PreferredConsole.Id == Consoles.Ps3.Id; }
        }
        public bool IsPcDefault
        {
            get { return AppSettings.PreferredConsole.Id == Consoles.PC.Id; }
        }

        private void AddPlayer()
        {
            var handle = HandleTextBox.Text;

            // Xbox 360 is the fallback when no button is checked; the checks run in order, so if
            // several were checked the last one, PC, wins.
            var console = Consoles.XBox360;
            if (XBoxRadioButton.IsChecked == true)
            {
                console = Consoles.XBox360;    
            }

            if (PS3RadioButton.IsChecked == true)
            {
                console = Consoles.Ps3;
            }

            if (PCRadioButton.IsChecked == true)
            {
                console = Consoles.PC;
            }

            // An empty handle ends here without navigating, after the console has already been
            // chosen.
            if (string.IsNullOrEmpty(handle))
            {
                return;
            }

            // The handle is escaped so that characters such as & or # stay part of it.
            this.NavigationService.Navigate(new Uri("/Views/DetailsPage.xaml?playerHandle=" + Uri.EscapeDataString(handle) + "&console=" + console.Id, UriKind.Relative));
        }
    }
}
