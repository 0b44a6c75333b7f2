/*
 * A welcome panel that raises OnRefreshSubscriptions when its check button is clicked, doing
 * nothing if no handler is attached, and passes the homePageUri value from application settings to
 * Process.Start when the welcome link is released.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio
{
    public partial class WelcomeDialog : UserControl
    {
        public delegate void RefreshSubscriptions();
        public event RefreshSubscriptions OnRefreshSubscriptions;
        public WelcomeDialog()
        {
            InitializeComponent();
        }

        private void checkForSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            if (OnRefreshSubscriptions != null)
                OnRefreshSubscriptions();
        }

        private void welcomeLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new ProcessStartInfo(Properties.Settings.Default.homePageUri));
        }
    }
}
