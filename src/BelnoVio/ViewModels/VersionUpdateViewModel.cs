/*
 * Keeps a name-sorted, observable list of row view models built from subscription Info records,
 * and turns clicks on those rows and on the close, update-all and daily-display controls into
 * events for an owner to handle. InitPendingVersions clears and rebuilds the list,
 * SetPendingVersions merges into it, and NotifyStatusChange adjusts one row's flags in place; each
 * finds rows by Id with SingleOrDefault. GetVersionUpdateItemFromInfo builds each row and
 * subscribes this class to its button events, so row clicks come back through
 * VersionItemUpdateButtonClicked and VersionItemWorkspaceButtonClicked. The update-all command can
 * run only while some row has IsPendingUpdate set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using BelnoVio.Model;
using BelnoVio.Interactions;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio.ViewModels
{
    public class VersionUpdateViewModel : INotifyPropertyChanged
    {
        public event Dashboard.UpdateButtonClickedDelegate UpdateButtonClicked;
        public event Dashboard.VersionCloseDelegate CloseButtonClicked;
        public event Dashboard.DailyLogicDisplayDelegate DailyLogicDisplayChecked;

        public event DashboardEventManager.OnSelectDelegate WorkspaceLaunchClicked;
        public event DashboardEventManager.OnSelectDelegate VersionRequiredClicked;
        public event DashboardEventManager.OnSelectDelegate SubscribeClicked;

        /// <summary>
        /// Starts true, so DailyLogicDisplayChecked first fires only when the value is set to
        /// false.
        /// </summary>
        private bool _DisableDailyDisplay = true;
        /// <summary>
        /// Product names longer than this are cut to this many characters and given "..."; a
        /// 50-character name becomes its first 40 characters plus "...", 43 in all, while a name of
        /// exactly 40 stays whole.
        /// </summary>
        private const int ItemNameMaxLength = 40;
        private const string ExpiredText = "Expired";
        private const string PackageUnavailable = "Package Unavailable";
        /// <summary>
        /// The list is created first because the update-all can-execute check enumerates
        /// PendingItems, so it must not be null whenever that check is queried.
        /// </summary>
        public VersionUpdateViewModel()
        {
            this.PendingItems = new System.Collections.ObjectModel.ObservableCollection<VersionUpdateItemViewModel>();
            this.CreateCloseCommand();
            this.CreateManageStrategyCommand();
            this.CreateUpdateAllCommand();
        }

        /// <summary>
        /// Changes the status of an item in the list
        /// </summary>
        public void NotifyStatusChange(int id, bool hasWorkspace, Status status)
        {
            // SingleOrDefault returns null when no row has this id, which makes the call do
            // nothing, and it throws if two rows share the id.
            VersionUpdateItemViewModel findPendingItem = this.PendingItems.SingleOrDefault(c => c.Id == id);
            if (findPendingItem != null)
            {
                //perform explicit ViewModel update to invoke bindings
                int pendingIndex = this.PendingItems.IndexOf(findPendingItem);
                VersionUpdateItemViewModel recentPendingItem = this.PendingItems[pendingIndex];
                // Any status other than Downloading, PendingUpdate or Active, such as Expiring,
                // clears all three flags, and ExpiringLinkText is left as it was.
                recentPendingItem.IsDownloading = (status == Status.Downloading);
                recentPendingItem.IsPendingUpdate = (status == Status.PendingUpdate);
                recentPendingItem.IsReady = (status == Status.Active);
                recentPendingItem.IsWorkspaceEnabled = hasWorkspace;
                // Writing the same instance back through the indexer still makes the
                // ObservableCollection raise a Replace change, so list bindings re-read the row.
                this.PendingItems[pendingIndex] = recentPendingItem;

                this.OnPropertyChanged("PendingItems");
            }
        }

        #region Properties
        public bool DisableDailyDisplay
        {
            get { return _DisableDailyDisplay; }
            set
            {
                // Only a real change notifies, so assigning the current value raises neither
                // PropertyChanged nor DailyLogicDisplayChecked.
                if (_DisableDailyDisplay != value)
                {
                    _DisableDailyDisplay = value;
                    OnPropertyChanged("DisableDailyDisplay");
                    // The owner is told after the bindings are notified, and it receives the new
                    // value.
                    if (this.DailyLogicDisplayChecked != null)
                        this.DailyLogicDisplayChecked(_DisableDailyDisplay);
                }
            }
        }

        public void InitPendingVersions(IEnumerable<Info> versions)
        {
            // Clearing first puts the whole list in name order, because SetPendingVersions on its
            // own only appends new rows after the existing ones.
            PendingItems.Clear();
            this.SetPendingVersions(versions);

        }

        private void SetPendingVersion(Info version)
        {
            // An unknown id is appended as a new row, while a known id keeps its position and its
            // row instance.
            var findPendingItem = this.PendingItems.SingleOrDefault(c => c.Id == version.ID);
            if (findPendingItem == null)
            {
                VersionUpdateItemViewModel itemToAdd = this.GetVersionUpdateItemFromInfo(version);
                this.PendingItems.Add(itemToAdd);
                return;
            }

            int pendingIndex = this.PendingItems.IndexOf(findPendingItem);
            // The fresh item is built only to derive the three status flags from version.status;
            // the row's name, tags, workspace flag and ExpiringLinkText are not refreshed.
            VersionUpdateItemViewModel updateItem = this.GetVersionUpdateItemFromInfo(version);
            this.PendingItems[pendingIndex].IsDownloading = updateItem.IsDownloading;
            this.PendingItems[pendingIndex].IsPendingUpdate = updateItem.IsPendingUpdate;
            this.PendingItems[pendingIndex].IsReady = updateItem.IsReady;
        }

        public void SetPendingVersions(IEnumerable<Info> versions)
        {
            // Sorting by name with the default string comparison sets the order in which new rows
            // are appended; for example, names C, A, B are added as A, B, C.
            var sortedItems = from c in versions
                              orderby c.name
                              select c;

            foreach (Info item in sortedItems)
            {
                SetPendingVersion(item);
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<VersionUpdateItemViewModel> _pendingItems;
        public System.Collections.ObjectModel.ObservableCollection<VersionUpdateItemViewModel> PendingItems
        {
            get
            {
                return _pendingItems;
            }

            set
            {
                _pendingItems = value;
                OnPropertyChanged("PendingItems");
            }
        }
        #endregion

        #region Close Command

        public System.Windows.Input.ICommand CloseCommand { get; internal set; }
        private bool CanExecuteUpdateCloseCommand()
        {
            return true;
        }

        private void CreateCloseCommand()
        {
            this.CloseCommand = new RelayCommand((param) => this.CloseCommandExecute(),
                (param) => this.CanExecuteUpdateCloseCommand());
        }

        public void CloseCommandExecute()
        {
            if (this.CloseButtonClicked != null)
                this.CloseButtonClicked();
        }

        #endregion

        #region ManageStrategy Command
        public System.Windows.Input.ICommand ManageStrategyCommand { get; internal set; }

        private bool CanExecuteManageStrategyCommand()
        {
            return true;
        }

        private void CreateManageStrategyCommand()
        {
            this.ManageStrategyCommand = new RelayCommand((param) => this.ManageStrategyCommandExecute(),
                (param) => this.CanExecuteManageStrategyCommand());
        }

        public void ManageStrategyCommandExecute()
        {
        }

        #endregion

        #region Update All Command
        /// <summary>
        /// This is computed on each read with the same check the update-all command uses and raises
        /// no PropertyChanged, so callers such as the view's Show must read it again after the list
        /// changes.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.CanExecuteUpdateAllCommand();
            }
        }

        public System.Windows.Input.ICommand UpdateAllCommand { get; internal set; }        
        private bool CanExecuteUpdateAllCommand()
        {
            IEnumerable<VersionUpdateItemViewModel> foundPendingUpdates = from c in this.PendingItems
                                                                     where c.IsPendingUpdate
                                                                     select c;

            // An empty list, or one with no pending rows, gives false; the where clause already
            // keeps only pending rows, so Any is true as soon as one exists.
            return foundPendingUpdates.Any(c=>c.IsPendingUpdate);
        }

        private void CreateUpdateAllCommand()
        {
            this.UpdateAllCommand = new RelayCommand((param) => this.UpdateAllCommandExecute(),
                (param) => this.CanExecuteUpdateAllCommand());
        }

        public void UpdateAllCommandExecute()
        {
            if (this.UpdateButtonClicked != null)
            {                
                // Sends the WorkspaceTag of every row, whatever its status, as a list built at
                // call time; nothing is raised when no handler is attached.
                this.UpdateButtonClicked((from c in this.PendingItems select c.WorkspaceTag).ToList());
            }
        }

        #endregion UpadteAll Command

        private VersionUpdateItemViewModel GetVersionUpdateItemFromInfo(Info itemInfo)
        {
            // The cast throws unless targetForWorkspace is a Strategy or null.
            Strategy strategy = (Strategy)itemInfo.targetForWorkspace;

            // ItemTag holds the id as an int, the type VersionItemUpdateButtonClicked casts its
            // tag to, while WorkspaceTag holds the strategy that the workspace actions forward.
            VersionUpdateItemViewModel updateItem = new VersionUpdateItemViewModel
            {
                Id = itemInfo.ID,
                ProductName = (itemInfo.name.Length > ItemNameMaxLength) ? itemInfo.name.Substring(0, ItemNameMaxLength) + "..." : itemInfo.name,
                IsDownloading = (itemInfo.status == Status.Downloading),
                IsPendingUpdate = (itemInfo.status == Status.PendingUpdate),
                IsReady = (itemInfo.status == Status.Active),
                WorkspaceTag = strategy,
                ItemTag= itemInfo.ID,
                MinBuild = itemInfo.MinBuild,
                IsWorkspaceEnabled=itemInfo.hasWorkspace,
            };
            // These subscriptions route each row's button clicks back to this view model, which
            // matches the id or strategy against PendingItems again.
            updateItem.UpdateButtonClicked += VersionItemUpdateButtonClicked;
            updateItem.WorkspaceButtonClicked += new VersionUpdateItemViewModel.OnWorkspaceControlClickDelegate(VersionItemWorkspaceButtonClicked);
            updateItem.SetProductLaunch();
            // Only Expiring, Expired and Error set ExpiringLinkText; every other status leaves it
            // unset.
            switch (itemInfo.status)
            {
                case Status.Expiring:
                    // The text is computed once, when the row is built, from the local clock.
                    updateItem.ExpiringLinkText = GetExpiringText(itemInfo.expiration);
                    break;
                case Status.Expired:
                    updateItem.ExpiringLinkText = ExpiredText;
                    break;
                case Status.Error:
                    // Package Unavailable is shown only when CompareBuild of the active
                    // configuration against the strategy's first build returns zero or more, and
                    // otherwise the text stays unset; this needs a non-null strategy with a
                    // non-empty Builds, since First throws on an empty sequence.
                    if (QuadaRoNetworkLibrary.GeneralUtils.CompareBuild(QuadaRoNetworkLibrary.GeneralUtils.GetActiveConfigurationFull(), strategy.Builds.First()) >= 0)
                    {
                        updateItem.ExpiringLinkText = PackageUnavailable;
                    }
                    break;
                default:
                    break;
            }
            return updateItem;
        }

        private void VersionItemWorkspaceButtonClicked(object tag, int behavior)
        {

            // Expects a Strategy tag whose StrategyID is matched against row Id, so it must equal
            // the Info.ID the row was built from, or the click is ignored.
            Strategy strategy = (Strategy)tag;
            int itemId = strategy.StrategyID;
            var findPendingItem = this.PendingItems.SingleOrDefault(c => c.Id == itemId);
            if (findPendingItem == null)
            {
                return;
            }
            // Behavior 0 launches the workspace, 1 subscribes and 2 reports a required version;
            // any other value, or an event with no handler, does nothing. The row's stored
            // WorkspaceTag is forwarded, not the incoming tag.
            switch (behavior)
            {
                case 0:
                    if (WorkspaceLaunchClicked != null)
                    {
                        WorkspaceLaunchClicked(findPendingItem.WorkspaceTag);
                    }
                    break;
                case 1:
                    if (SubscribeClicked != null)
                    {
                        SubscribeClicked(findPendingItem.WorkspaceTag);   
                    }
                    break;

                case 2:
                    if (VersionRequiredClicked != null)
                    {
                        VersionRequiredClicked(findPendingItem.WorkspaceTag);
                    }
                    break;
                default:
                    break;
                   
            }
        }

        private void VersionItemUpdateButtonClicked(object tag)
        {
            // The tag must be a boxed int; any other type throws InvalidCastException.
            int itemId = (int)tag;
            var findPendingItem = this.PendingItems.SingleOrDefault(c => c.Id == itemId);
            if (findPendingItem == null)
            {
                return;
            }

            if (this.UpdateButtonClicked != null)
            {
                // Reuses UpdateButtonClicked with a one-element list, so the owner handles single
                // updates and update-all requests through the same event.
                this.UpdateButtonClicked(new List<Strategy> { findPendingItem.WorkspaceTag });
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        string GetExpiringText(DateTime itemInfoExpiration)
        {
            StringBuilder expiringBuilder = new StringBuilder();
            DateTime currentDate = DateTime.Now;
            // Days is the whole-day part of the time left against the local clock, truncated
            // toward zero.
            TimeSpan timeSpan = itemInfoExpiration - currentDate;
            // For example, 23 hours left gives 0 and Expires today, as does any past date; 36
            // hours gives Expires in 1 day; 45 days 5 hours gives Expires in 45 days; 91 days
            // gives Expires in > 90 days, while exactly 90 days still shows the number.
            if (timeSpan.Days < 1)
            {
                expiringBuilder.Append("Expires today");
            }
            else if (timeSpan.Days == 1)
            {
                expiringBuilder.Append("Expires in 1 day");
            }
            else if (timeSpan.Days > 90)
            {
                expiringBuilder.Append("Expires in > 90 days");
            }
            else
            {
                expiringBuilder.Append("Expires in ");
                // Invariant culture keeps the digits free of locale formatting.
                expiringBuilder.Append(timeSpan.Days.ToString(System.Globalization.CultureInfo.InvariantCulture));
                expiringBuilder.Append(" days");
            }
            return expiringBuilder.ToString();
        }
    }
}
