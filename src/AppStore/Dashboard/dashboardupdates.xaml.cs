/*
 * Hosts the pending-updates panel, bound to a lazily created UpdatesViewModel that also backs
 * lstPendingItems. Show fades the panel by opacity rather than visibility, so it keeps its layout
 * space and can still be hit-tested. On every call, whether showing or hiding, it syncs the
 * update-all button with the view model's IsEnabled and raises the dashboard-clicked event.
 */
using System.Windows;
using System.Windows.Controls;
using BelnoVio.Model;
using BelnoVio.ViewModels;

namespace AppStore.Dashboard
{
    public partial class DashboardUpdates : UserControl
    {
        private UpdatesViewModel _viewModel;
        public UpdatesViewModel ViewModel
        {
            get
            {
                return _viewModel ?? (_viewModel = new UpdatesViewModel());
            }
        }
        private readonly object locker = new object();
        public DashboardUpdates()
        {
            InitializeComponent();
            DataContext = ViewModel;
            lstPendingItems.DataContext = ViewModel;
        }

        public void Show(bool show)
        {
            Opacity = (show) ? 1 : 0 ;
            BtnUpdateAll.IsEnabled = ViewModel.IsEnabled;
            DashboardEventManager.OnDashBoardClicked();
        }
    }
}
