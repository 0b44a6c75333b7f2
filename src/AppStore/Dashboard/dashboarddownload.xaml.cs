/*
 * Lists products whose download is pending, keeping rows in product-name order. Add builds a
 * DashboardItem row from an Info and records the Info in a list sorted by name. It then places the
 * row at the same index in DownloadItemList, so the two collections stay in the same order. Remove
 * and Clear change both collections under the same lock. The close button empties the panel, hides
 * it and notifies DashboardEventManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AppStore.Dashboard.Controls;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Model;
using BelnoVio.Interactions;
using BelnoVio.Utils;
using BelnoVio.Properties;

namespace AppStore.Dashboard
{
    /// <summary>
    /// this is the panel to show list of pending items
    /// </summary>
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class DashboardDownload : UserControl, IUIDialog, System.ComponentModel.INotifyPropertyChanged
    {
        private bool _bottomLineVisible;
        public bool BottomLineVisible
        {
            get { return _bottomLineVisible; }
            set
            {
                _bottomLineVisible = value;
                NotifyPropertyChanged("BottomLineVisible");
            }
        }
        /// <summary>
        /// Keyed and sorted by product name. Its index order decides where each row is placed in
        /// DownloadItemList, so it must only change together with that list.
        /// </summary>
        private readonly SortedList<string, Info> infos = new SortedList<string, Info>();

        public DashboardDownload()
        {
            InitializeComponent();
            // The control is its own binding source, so markup can bind to BottomLineVisible.
            DataContext = this;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Clearing before hiding means a panel that is shown again starts empty.
            Clear();
            Visibility = Visibility.Hidden;
            if (DashboardEventManager.SubViewCloseClicked != null)
            {
                DashboardEventManager.SubViewCloseClicked();
            }
        }

        private readonly object _locker = new object();
        /// <summary>
        /// Preconditions: tagData must be a Strategy with at least one build, because Builds.Last
        /// throws on an empty sequence. The name must not already be a key, because SortedList.Add
        /// throws ArgumentException on a duplicate; call Remove first to re-add a product.
        /// </summary>
        public void Add(Info itemInfo)
        {
            lock (_locker)
            {
                // The workspace view is offered only when the item is not in error and has a
                // workspace.
                var launchViewEnabled = itemInfo.status != Status.Error && itemInfo.hasWorkspace;
                var builds = ((Strategy)itemInfo.tagData).Builds;
                var maxBuildNumber = builds.Last();
                var minorVersion = ((Strategy)itemInfo.tagData).MinorVersion;
                // The last argument is true only when exactly one product was listed before this
                // one, because infos.Count is read before this Info is added.
                var statusContext = new StrategyDashboardItemContext(itemInfo.MinBuild, maxBuildNumber, itemInfo.association,
                    itemInfo.trialFinalization, launchViewEnabled, minorVersion, infos.Count.Equals(1));
                
                var row = new DashboardItem(statusContext)
                {
                      ReducedLayout = true, 
                      ProductName = itemInfo.name, 
                      ToolTip = itemInfo.name, 
                      Tag = itemInfo.tagData, 
                      ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber),
                      ProductLaunchViewModel = { 
                          Tag = (Strategy) itemInfo.targetForWorkspace,
                          ViewWorkspaceEnable = launchViewEnabled 
                      }
                };
                row.ProductLaunchViewModel.Tag = (Strategy)itemInfo.targetForWorkspace;

                // Counts whole days between calendar dates and ignores the time of day. For
                // example, a trial ending tomorrow at 09:00 gives 1 at any hour today, and a trial
                // that already ended gives a negative number.
                var trialDaysLeft = row.Context.TrialFinalization.Date.Subtract(DateTime.Now.Date).Days;
                row.SetVisible(row.Context.Association, itemInfo.status, trialDaysLeft, "");
                row.ProductLaunchViewModel.UpdateOpacity();

                infos.Add(itemInfo.name, itemInfo);
                
                // we want the bottom line when we insert the item
                row.ShowBottomLine = true;

                // Example: with keys B and D present, adding C gives index 1, which is less than
                // Count - 1 = 2, so the row is inserted at 1. Adding E gives index 3, which equals
                // Count - 1, so the row is appended. This only works while the list box holds
                // exactly one row per key, in key order.
                var index = infos.IndexOfKey(itemInfo.name);
                if (index < infos.Count - 1 && index >= 0)
                {
                    DownloadItemList.Items.Insert(index, row);
                }
                else
                {
                    DownloadItemList.Items.Add(row);
                }

                // Runs after the row is placed in the list, with the same context the row was
                // built from.
                row.UpdateUi(statusContext);
            }

            // Set outside the lock, and it is true after every Add.
            BottomLineVisible = true;
        }

        public void Show(bool show)
        {
            // Asking to show an empty list still leaves the panel hidden.
            var visible = show && DownloadItemList.Items.Count > 0;
            Visibility = visible ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Drops the product's key and its rows, so the name can be added again.
        /// </summary>
        public void Remove(string name)
        {
            // A name that is not present leaves infos unchanged. Matching rows are collected with
            // ToList before any are removed, so the list box is not modified while it is being
            // enumerated.
            lock (_locker)
            {
                infos.Remove(name);
                foreach (var row in DownloadItemList.Items.Cast<DashboardItem>().Where(item => item.ProductName.Equals(name)).ToList())
                {
                    DownloadItemList.Items.Remove(row);
                }
            }
        }

        public void Clear()
        {
            lock (_locker)
            {
                infos.Clear();
                DownloadItemList.Items.Clear();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
