/*
 * Displays a help panel that collapses itself when its close button is clicked and opens the
 * helpUri application setting through Process.Start when the help link is clicked.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using QuadaRoNetworkLibrary;

namespace BelnoVio
{
    public partial class DownloadHelp : UserControl
    {
        public DownloadHelp()
        {
            InitializeComponent();
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void helpHome_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Properties.Settings.Default.helpUri));
        }
    }
}
