/*
 * Dialog for connection problems that offers retry, close, a technical-details box that starts
 * collapsed, and a button that passes the firewallLink setting to Process.Start. It hides itself
 * by collapsing its own visibility instead of closing, so the host can show it again.
 */
namespace BelnoVio
{
    using System.Windows;
    using System.Windows.Controls;
    using BelnoVio.Interactions;

    /// <summary>
    /// Interaction logic for ConnectionIssueDialog.xaml
    /// </summary>
    public partial class ConnectionIssueDialog : UserControl, IUIDialog
    {
        public event RefreshSubscriptions OnRefreshSubscriptions;

        public delegate void RefreshSubscriptions();

        public ConnectionIssueDialog()
        {
            InitializeComponent();
            Loaded += ConnectionIssueDialogLoaded;
        }

        void ConnectionIssueDialogLoaded(object sender, RoutedEventArgs e)
        {
            this.techEdit.Visibility = Visibility.Collapsed;
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Close hides the dialog and clears the details text but leaves the details box's
            // visibility unchanged.
            this.Visibility = Visibility.Collapsed;
            this.techEdit.Text = "";
        }

        private void RetryButtonClick(object sender, RoutedEventArgs e)
        {
            // The refresh event fires before the dialog hides, and the details box is collapsed
            // too, so the next appearance starts without it.
            if (this.OnRefreshSubscriptions != null)
                this.OnRefreshSubscriptions();

            this.Visibility = Visibility.Collapsed;
            this.techEdit.Visibility = Visibility.Collapsed;
        }

        private void TechButtonClick(object sender, RoutedEventArgs e)
        {
            // Any state other than Visible becomes Visible, and Visible becomes Hidden, which
            // still reserves layout space, unlike the Collapsed state set on load.
            this.techEdit.Visibility = (this.techEdit.Visibility != Visibility.Visible ?
				Visibility.Visible : Visibility.Hidden);
        }

        private void FirewallReqClick(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Properties.Settings.Default.firewallLink));
        }

        #region IUIDialog Members

        public void Add(Info itemInfo)
        {
        }

        public void Remove(string name)
        {
        }

        public void Show(bool show)
        {
        }

        public void Clear()
        {
        }

        #endregion
    }
}
