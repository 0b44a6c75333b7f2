/*
 * Lists products whose trial is expiring, each as a subscribe-only DashboardItem row in
 * product-name order. Add builds the row from an Info and keeps a name-sorted list of Infos whose
 * index decides the row's position in listBox. A name that is already present only replaces its
 * stored Info. Clear and the close button empty both collections; the close button also hides the
 * panel and notifies DashboardEventManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppStore.Dashboard.Controls;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Model;
using BelnoVio.Interactions;
using BelnoVio.Utils;

namespace AppStore.Dashboard
{
    /// <summary>
    /// this is the panel to show list of pending items
    /// </summary>
    [SuppressMessage("Microsoft.ReliabilityRules.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "LayoutRoot")]
    public partial class DashboardTrialsExpiring : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        private const int ITEM_NAME_MAX_LENGHT = 32;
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
        /// Keyed and sorted by product name, with indexes that mirror the rows in listBox. A name
        /// appears once here and has one row.
        /// </summary>
        private readonly SortedList<string, Info> infos = new SortedList<string, Info>();
                
        public DashboardTrialsExpiring()
        {
            InitializeComponent();
            
            DataContext = this;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Clear();
            Visibility = Visibility.Hidden;
            if (DashboardEventManager.SubViewCloseClicked != null)
            {
                DashboardEventManager.SubViewCloseClicked();
            }
        }
        private readonly object locker = new object();
        /// <summary>
        /// Preconditions: tagData must be a Strategy whose Builds sequence is not empty, because
        /// Last throws on an empty sequence. Repeated names are accepted, unlike in the download
        /// panel.
        /// </summary>
        public void Add(Info itemInfo)
        {
            lock (locker)
            {
                var launchViewEnabled = itemInfo.status != Status.Error && itemInfo.hasWorkspace;
                var builds = ((Strategy)itemInfo.tagData).Builds;
                var minorVersion = ((Strategy)itemInfo.tagData).MinorVersion;
                var maxBuildNumber = builds.Last();

                // The last argument is true only when exactly one product was listed before this
                // call, because the count is read before this Info is stored.
                var statusContext = new StrategyDashboardItemContext(itemInfo.MinBuild, maxBuildNumber, itemInfo.association, 
                    itemInfo.trialFinalization, launchViewEnabled, minorVersion, infos.Count.Equals(1));


                var row = new DashboardItem(statusContext);
                


                row.ReducedLayout = true;
                // Rows in this panel are switched by ForceSubscribeOnly before their name, version
                // and launch settings are assigned.
                row.ForceSubscribeOnly();
                row.ProductName = itemInfo.name;
                row.ToolTip = itemInfo.name;
                row.Tag = itemInfo.tagData;
                row.ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber);
                row.ProductLaunchViewModel.Tag = (Strategy)itemInfo.targetForWorkspace;
                row.ProductLaunchViewModel.ViewWorkspaceEnable = launchViewEnabled;
                row.ProductLaunchViewModel.Tag = (Strategy)itemInfo.targetForWorkspace;

                // Whole days between calendar dates, ignoring the time of day. For example, a
                // trial ending in two days gives 2, and a trial ending today gives 0.
                var trialDaysLeft = row.Context.TrialFinalization.Date.Subtract(DateTime.Now.Date).Days;
                row.SetVisible(row.Context.Association, itemInfo.status, trialDaysLeft, "");
                row.ProductLaunchViewModel.UpdateOpacity();
                row.ShowBottomLine = true;

                // For a repeated name, only the stored Info is replaced. The new row is never
                // added to listBox, so the row already shown for that name is left as it was.
                if (infos.ContainsKey(itemInfo.name))
                {
                    infos[itemInfo.name] = itemInfo;
                }
                else
                {
                    infos.Add(itemInfo.name, itemInfo);
                    // Example: with keys A and C present, adding B gives index 1, which is less
                    // than Count - 1 = 2, so the row is inserted at 1. Adding D gives index 3,
                    // which equals Count - 1, so the row is appended.
                    var index = infos.IndexOfKey(itemInfo.name);
                    if (index < infos.Count - 1 && index >= 0)
                    {
                        listBox.Items.Insert(index, row);
                    }
                    else
                    {
                        listBox.Items.Add(row);
                    }
                }
                
                row.UpdateUi(statusContext);
            }

            // Computed after the lock from the count after this Add. The first product gives a
            // count of 1, so the line shows; a second product gives 2 and hides it.
            BottomLineVisible = (infos.Count.Equals(0) || infos.Count.Equals(1));
        }

        public void Show(bool show)
        {
            // Asking to show an empty list still leaves the panel hidden.
            var visible = show && listBox.Items.Count > 0;
            Visibility = visible ? Visibility.Visible : Visibility.Hidden;
        }

        public void Clear()
        {
            // Both collections are emptied under the same lock Add uses, so their indexes stay in
            // step.
            lock (locker)
            {
                infos.Clear();
                listBox.Items.Clear();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
