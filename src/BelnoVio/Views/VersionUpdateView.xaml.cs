/*
 * Hosts the pending-update list and binds both the control and lstPendingItems to one lazily
 * created VersionUpdateViewModel. Show sets Visible or Hidden, collapses helpControl on every
 * call, and copies the view model's IsEnabled into btnUpdateAll.
 */
using System.Windows;
using System.Windows.Controls;
using BelnoVio.ViewModels;
using BelnoVio.Interactions;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio.Views
{
    public partial class VersionUpdateView : UserControl
    {
        private VersionUpdateViewModel _viewModel = null;

        public VersionUpdateView()
        {
            InitializeComponent();
            this.DataContext = this.ViewModel;
            this.lstPendingItems.DataContext = this.ViewModel;
        }

        public void Show(bool show)
        {
            this.Visibility = ((show == true) ? Visibility.Visible : Visibility.Hidden);
            this.helpControl.Visibility = Visibility.Collapsed;
            // IsEnabled raises no change notification, so the button reflects pending updates only
            // as of the last Show call.
            this.btnUpdateAll.IsEnabled = this.ViewModel.IsEnabled;
        }

        public VersionUpdateViewModel ViewModel
        {
            get
            {
                if (_viewModel == null)
                    _viewModel = new VersionUpdateViewModel();
                return _viewModel;
            }
        }
    }
}
