/*
 * Code-behind for the Logo user control; it only loads the control's markup.
 */
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ScoreTracker.FifaClient.Views
{
    public partial class Logo : UserControl
    {
        public Logo()
        {
            InitializeComponent();
        }
    }
}
