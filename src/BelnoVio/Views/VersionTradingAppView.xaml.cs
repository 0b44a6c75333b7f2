/*
 * Hosts the trading-app list and binds both the control and its lstPendingItems list to one lazily
 * created VersionTradingAppViewModel. Show switches between Visible and Hidden, which keeps the
 * control's layout space, and collapses helpControl on every call.
 */
using System.Windows;
using System.Windows.Controls;
using BelnoVio.ViewModels;
using BelnoVio.Interactions;

namespace BelnoVio.Views
{
    public partial class VersionTradingAppView : UserControl
    {
        private VersionTradingAppViewModel _viewModel = null;

        public VersionTradingAppView()
        {
            InitializeComponent();
            // Reading ViewModel here creates the instance, so both data contexts share it.
            this.DataContext = this.ViewModel;
            this.lstPendingItems.DataContext = this.ViewModel;
        }

        public void Show(bool show)
        {
            this.Visibility = ((show == true) ? Visibility.Visible : Visibility.Hidden);
            this.helpControl.Visibility = Visibility.Collapsed;
        }

        public VersionTradingAppViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                    _viewModel = new VersionTradingAppViewModel();
                return _viewModel;
            }
        }
    }
}
