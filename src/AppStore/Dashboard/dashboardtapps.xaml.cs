/*
 * Hosts the trading apps panel. It binds to a TradingAppsViewModel that is created lazily on first
 * access to ViewModel, which the constructor triggers. Show switches between Visible and Hidden,
 * so the panel keeps its layout space while hidden.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BelnoVio.ViewModels;

namespace AppStore.Dashboard
{
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class DashboardTApps : UserControl
    {
        private TradingAppsViewModel _viewModel;
        public TradingAppsViewModel ViewModel
        {
            get
            {
                return _viewModel ?? (_viewModel = new TradingAppsViewModel());
            }
        }
        public DashboardTApps()
        {
            InitializeComponent();
            DataContext = ViewModel;
        }
        
        public void Show(bool show)
        {
            Visibility = show ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
