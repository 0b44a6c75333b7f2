using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Win32;
using BelnoVio.Interactions;
using BelnoVio.Model;
using BelnoVio.Utils;

namespace BelnoVio.ViewModels
{
    /// <summary>
    /// Backs the updates list: one row per strategy Id, with flags that drive the checking, empty
    /// and list displays and the update-all button.
    /// </summary>
    public class UpdatesViewModel : INotifyPropertyChanged
    {
        #region Member Variables
        private Boolean _displayRecords;
        private Boolean _displayCheckingRecords = true;
        private Boolean _displayNoRecords;
        private Boolean _DisableDailyDisplay = true;
        ObservableCollection<VersionUpdateItemViewModel> _pendingItems;
        private Boolean _isEnabled;
        #endregion

        #region Constructors

        public UpdatesViewModel()
        {
            PendingItems = new ObservableCollection<VersionUpdateItemViewModel>();

            CreateCloseCommand();
            CreateManageStrategyCommand();
            CreateUpdateAllCommand();

            // Starts in the checking state until a caller turns it off with
            // EnableCheckingDisplay(false).
            EnableCheckingDisplay(true);
        }
        #endregion
        #region Spinner Commands

        /// <summary>
        /// Gets the Update All Command
        /// </summary>
        /// <value>Update All Command</value>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handlers already correct")]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "May not be needed public")]
        public ICommand UpdateAllCommand
        {
            get;
            internal set;
        }

        /// <summary>
        /// Called when Update Event is Triggered
        /// </summary>
        public event AgentUI.UpdateButtonClickedDelegate UpdateButtonClicked;

        /// <summary>
        /// Called when determining if it's okay to allow the command to be used
        /// </summary>
        /// <returns>True or False</returns>
        Boolean CanExecuteUpdateAllCommand()
        {
            if(PendingItems == null)
            {
                return false;
            }

            // With no items, or none pending, this returns false and update-all is disabled.
            System.Collections.Generic.IEnumerable<VersionUpdateItemViewModel> itemsPending = this.PendingItems.Where(c => c.IsPendingUpdate);
            
            //Can execute if any value is pending update
            return itemsPending.Any(c => c.IsPendingUpdate);
        }

        /// <summary>
        /// Creates the Update All command
        /// </summary>
        private void CreateUpdateAllCommand()
        {
            this.UpdateAllCommand = new RelayCommand(param => this.UpdateAllCommandExecute(),
                                                            param => this.CanExecuteUpdateAllCommand());
        }

        /// <summary>
        /// Called when the Update All Command is Executed
        /// </summary>
        public void UpdateAllCommandExecute()
        {
            if (this.UpdateButtonClicked != null)
            {
                // Sends every row's strategy, not only the pending ones, so the receiver must skip
                // rows that need no update.
                this.UpdateButtonClicked(PendingItems.Select(c => c.WorkspaceTag).ToList());
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Called when a new item is added to the list of version
        /// </summary>
        /// <param name="itemInfo">Item Informations</param>
        public void NotifyItemAdded(Info itemInfo)
        {
            // The view model is built before the lookup, so the Info must hold a valid Strategy
            // tag even when the row already exists.
            VersionUpdateItemViewModel updatedItem = GetVersionUpdateItemFromInfo(itemInfo);

            // If the item already exists in the collection, remove it and add the updated item back into the collection
            // This is for a bug fix but also as is it future proofs against the possibility an item may NOT have an update available
            VersionUpdateItemViewModel existingItem = PendingItems.SingleOrDefault(c => c.Id == updatedItem.Id);

            // If the item is already in the list - This will be an updated version of our current item
            if (existingItem != null)
            {
                PendingItems[PendingItems.IndexOf(existingItem)] = updatedItem;
            }
            else
            {
                PendingItems.Add(updatedItem);
            }
            
            // IsEnabled is recomputed by hand because changes to the row flags don't raise a
            // CanExecute update on their own.
            this.IsEnabled = CanExecuteUpdateAllCommand();
            this.OnPropertyChanged("PendingItems");
        }

        /// <summary>
        /// Called when an item's status changes
        /// </summary>
        /// <param name="id">Item Identifier</param>
        /// <param name="hasWorkspace">Item has workspace</param>
        /// <param name="status">New Item Status</param>
        public void NotifyStatusChange(int id, Boolean hasWorkspace, Status status)
        {
            VersionUpdateItemViewModel existingItem = PendingItems.SingleOrDefault(c => c.Id == id);
            if (existingItem != null)
            {
                // This is the same object as existingItem; assigning it back to the same index
                // raises a Replace event so bound views refresh the row.
                VersionUpdateItemViewModel result = PendingItems[PendingItems.IndexOf(existingItem)];
                result.IsDownloading = (status == Status.Downloading);
                result.IsPendingUpdate = (status == Status.PendingUpdate);
                result.IsReady = (status == Status.Active);
                result.IsWorkspaceEnabled = hasWorkspace;

                PendingItems[PendingItems.IndexOf(existingItem)] = result;
                this.IsEnabled = CanExecuteUpdateAllCommand();
                this.OnPropertyChanged("PendingItems");
            }    
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or Sets Display Records
        /// </summary>
        /// <value>Display Records</value>
        public bool DisplayRecords
        {
            get { return _displayRecords; }
            set { _displayRecords = value; OnPropertyChanged("DisplayRecords"); }
        }

        public bool DisplayCheckingRecords
        {
            get { return _displayCheckingRecords; }
            set { _displayCheckingRecords = value; OnPropertyChanged("DisplayCheckingRecords"); }
        }

        public bool DisplayNoRecords
        {
            get { return _displayNoRecords; }
            set { _displayNoRecords = value; OnPropertyChanged("DisplayNoRecords"); }
        }

        /// <summary>
        /// Gets or Sets Disable Daily Display
        /// </summary>
        /// <value>Disable Daily Display</value>
        public bool DisableDailyDisplay
        {
            get { return _DisableDailyDisplay; }
            set 
            {
                // Only a real change notifies, so the daily-display delegate doesn't fire again
                // for the same value.
                if (_DisableDailyDisplay != value)
                {
                    _DisableDailyDisplay = value; 
                    OnPropertyChanged("DisableDailyDisplay");
                    if (DailyLogicDisplayChecked != null)
                    {
                        DailyLogicDisplayChecked(_DisableDailyDisplay);
                    }
                }

            }
        }

        /// <summary>
        /// Gets or Sets Is Enabled
        /// </summary>
        /// <value>Is Enabled</value>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Called when initializing the pending items
        /// </summary>
        /// <param name="versions">New Items</param>
        public void InitPendingVersions(IEnumerable<Info> versions)
        {
            // The list is cleared before the checking display is turned on, so stale rows never
            // appear beside the spinner.
            this.PendingItems.Clear();
            this.IsEnabled = CanExecuteUpdateAllCommand();
            this.OnPropertyChanged("PendingItems");
            EnableCheckingDisplay(true);
            SetPendingVersions(versions);
        }


        /// <summary>
        /// Passing true shows only the checking state. Passing false shows the empty or filled
        /// state based on the row count, e.g. 0 rows shows the no-records state.
        /// </summary>
        public void EnableCheckingDisplay(bool enable)
        {
            if(enable)
            {
                DisplayCheckingRecords = true;
                DisplayNoRecords = false;
                DisplayRecords = false;

            }
            else
            {
                DisplayCheckingRecords = false;
                if (this.PendingItems == null)
                {
                    DisplayNoRecords = true;
                    DisplayRecords = false;
                }
                else
                {
                    int nItems = this.PendingItems.Count;
                    DisplayNoRecords = nItems.Equals(0);
                    DisplayRecords = !nItems.Equals(0);
                    this.IsEnabled = CanExecuteUpdateAllCommand();
                }
            }

        }

        /// <summary>
        /// Called when setting pending items
        /// </summary>
        /// <param name="version">Entry</param>
        public void SetPendingVersion(Info version)
        {
            VersionUpdateItemViewModel existingItem = PendingItems.SingleOrDefault(c => c.Id == version.ID);
            if (existingItem == null)
            {
                VersionUpdateItemViewModel updatedItem = GetVersionUpdateItemFromInfo(version);
                PendingItems.Add(updatedItem);
                this.OnPropertyChanged("PendingItems");
                return;
            }

            // If the item is already in the list - This will be an updated version of our current item
            int itemIndex = PendingItems.IndexOf(existingItem);
            
            // A whole new row is built just to read its state flags, which also hooks this list to
            // the new row's events.
            VersionUpdateItemViewModel pendingItem = GetVersionUpdateItemFromInfo(version);
            // Ready is applied last, so a ready status wins over the two earlier flags.
            PendingItems[itemIndex].IsDownloading = pendingItem.IsDownloading;
            PendingItems[itemIndex].IsPendingUpdate = pendingItem.IsPendingUpdate;
            PendingItems[itemIndex].IsReady = pendingItem.IsReady;
        }

        /// <summary>
        /// Called when setting the pending items
        /// </summary>
        /// <param name="versions">New Items</param>
        public void SetPendingVersions(IEnumerable<Info> versions)
        {
            // Items are added in name order only the first time; later updates keep each row where
            // it is.
            IOrderedEnumerable<Info> orderedVersions = versions.OrderBy(c => c.name);

            foreach (Info item in orderedVersions)
            {
                    SetPendingVersion(item);
            }
        }

        /// <summary>
        /// Gets or Sets the Pending Items
        /// </summary>
        /// <value>Pending Items</value>
        public ObservableCollection<VersionUpdateItemViewModel> PendingItems
        {
            get
            {
                return _pendingItems;
            }

            set
            {
                // Swapping in a new collection is the only place that notifies for the collection
                // object itself; the getter can return null only if null is assigned here.
                _pendingItems = value;
                this.IsEnabled = CanExecuteUpdateAllCommand();
                this.OnPropertyChanged("PendingItems");
            }
        }
        #endregion

        // --------------------------------------
        // Close
        // --------------------------------------
        #region Spinner Commands

        /// <summary>
        /// Gets the Close Command
        /// </summary>
        /// <value>Close Command</value>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handlers already correct")]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "May not be needed public")]
        public ICommand CloseCommand
        {
            get;
            internal set;
        }

        /// <summary>
        /// Called when determining if it's okay to allow the command to be used
        /// </summary>
        /// <returns>True or False</returns>
        Boolean CanExecuteUpdateCloseCommand()
        {
            return true;
        }

        /// <summary>
        /// Creates the Close command
        /// </summary>
        private void CreateCloseCommand()
        {
            this.CloseCommand = new RelayCommand(param => this.CloseCommandExecute(),
                                                            param => this.CanExecuteUpdateCloseCommand());
        }

        /// <summary>
        /// Called when the Close Command is Executed
        /// </summary>
        public void CloseCommandExecute()
        {
            if (this.CloseButtonClicked != null)
            {
                this.CloseButtonClicked();
            }
        }
        #endregion        
        /// <summary>
        /// Called when entering Close Page
        /// </summary>
        public event AppStore.Dashboard.Dashboard.VersionCloseDelegate CloseButtonClicked;
        public event AppStore.Dashboard.Dashboard.DailyLogicDisplayDelegate DailyLogicDisplayChecked;
        
        //--------------------------
        //  Manage Strategy
        //--------------------------
        #region Spinner Commands

        /// <summary>
        /// Gets the Manage Strategy Command
        /// </summary>
        /// <value>Manage Command</value>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handlers already correct")]
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly", Justification = "May not be needed public")]
        public ICommand ManageStrategyCommand
        {
            get;
            internal set;
        }

        /// <summary>
        /// Called when determining if it's okay to allow the command to be used
        /// </summary>
        /// <returns>True or False</returns>
        Boolean CanExecuteManageStrategyCommand()
        {
            return true;
        }

        /// <summary>
        /// Creates the Manage Strategy command
        /// </summary>
        private void CreateManageStrategyCommand()
        {
            this.ManageStrategyCommand = new RelayCommand(param => this.ManageStrategyCommandExecute(),
                                                            param => this.CanExecuteManageStrategyCommand());
        }

        /// <summary>
        /// Called when the Manage Command is Executed
        /// </summary>
        public void ManageStrategyCommandExecute()
        {

        }

        #endregion

        #region Version Update Item Events
        /// <summary>
        /// Called when the Workspace Launch is Chosen
        /// </summary>
        public event BelnoVio.Model.DashboardEventManager.OnSelectDelegate WorkspaceLaunchClicked;

        /// <summary>
        /// Called when the Trial menu option is Chosen
        /// </summary>
        public event BelnoVio.Model.DashboardEventManager.OnSelectDelegate VersionRequiredClicked;

        /// <summary>
        /// Called when the Subscribe Now menu option is Chosen
        /// </summary>
        public event BelnoVio.Model.DashboardEventManager.OnSelectDelegate SubscribeClicked;
        #endregion

        private VersionUpdateItemViewModel GetVersionUpdateItemFromInfo(Info itemInfo)
        {
            // Both tagData and targetForWorkspace must be Strategy instances, or the casts throw;
            // Builds must not be empty, or Last() throws.
            List<string> builds = ((QuadaRoAgentCommon.datacontracts.subscriptions.Strategy)itemInfo.tagData).Builds;
            string maxBuildNumber = builds.Last();
            int minorVersion = ((QuadaRoAgentCommon.datacontracts.subscriptions.Strategy)itemInfo.tagData).MinorVersion;

            QuadaRoAgentCommon.datacontracts.subscriptions.Strategy workspaceTag = (QuadaRoAgentCommon.datacontracts.subscriptions.Strategy)itemInfo.targetForWorkspace;

            string autoLabel;
            // The install label depends on the partner; partners without their own text fall back
            // to the generic label.
            switch (GeneralUtils.PartnerInstalled)
            {
                case GeneralUtils.Partner.IXVIREL: autoLabel = Properties.Resources.AutoInstallProductIxvirel; break;
                case GeneralUtils.Partner.TALDENIX: autoLabel = Properties.Resources.AutoInstallProductTaldenix; break;
                case GeneralUtils.Partner.APEX: autoLabel = Properties.Resources.AutoInstallProductApex; break;
                case GeneralUtils.Partner.GALAXY: autoLabel = Properties.Resources.AutoInstallProductGalaxy; break;
                default: autoLabel = Properties.Resources.AutoInstallProduct; break;
            }


            VersionUpdateItemViewModel updateItem = new VersionUpdateItemViewModel
            {
                Id = itemInfo.ID,
                ProductName = itemInfo.name,
                ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber),
                IsDownloading = (itemInfo.status == Status.Downloading),
                IsPendingUpdate = (itemInfo.status == Status.PendingUpdate),
                IsReady = (itemInfo.status == Status.Active),
                WorkspaceTag = workspaceTag,
                ItemTag = itemInfo.ID,
                MinBuild = itemInfo.MinBuild,
                MaxBuildNumber = maxBuildNumber,
                IsWorkspaceEnabled = itemInfo.hasWorkspace,
                MinorVersion = minorVersion,
                IsAutoInstall = QuadaRoAgentCommon.commonutils.subscriptions.VersionUtils.IsAutoInstallProduct(minorVersion),
                AutoLabel = autoLabel

            };

            // Handlers are attached before SetProductLaunch runs, and each row is hooked to this
            // list for as long as it lives.
            updateItem.UpdateButtonClicked += VersionItemUpdateButtonClicked;
            updateItem.WorkspaceButtonClicked += VersionItemWorkspaceButtonClicked;
            updateItem.SetProductLaunch();
            return updateItem;
        }

        private void VersionItemWorkspaceButtonClicked(object tag, int behavior)
        {
            // The row is found through StrategyID, so it must match the Id that was set from
            // itemInfo.ID.
            QuadaRoAgentCommon.datacontracts.subscriptions.Strategy workspaceTag = (QuadaRoAgentCommon.datacontracts.subscriptions.Strategy)tag;
            int itemId = workspaceTag.StrategyID;
            VersionUpdateItemViewModel existingItem = PendingItems.SingleOrDefault(c => c.Id == itemId);
            if (existingItem == null)
            {
                // Clicks from rows already gone from the list are dropped.
                return; //Behavior Cannot Exist without exsiting control
            }
            switch (behavior)
            {
                case 0:
                    if (this.WorkspaceLaunchClicked != null)
                    {
                        this.WorkspaceLaunchClicked(existingItem.WorkspaceTag);
                    }
                    break;
                case 1:
                    if (this.SubscribeClicked != null)
                    {
                        this.SubscribeClicked(existingItem.WorkspaceTag);
                    }
                    break;
                case 2:
                    if (this.VersionRequiredClicked != null)
                    {
                        this.VersionRequiredClicked(existingItem.WorkspaceTag);
                    }
                    break;
            }
        }

        private void VersionItemUpdateButtonClicked(object tag)
        {
            // The tag is the boxed Id raised by the row's UpdateCommandExecute.
            int itemId = (int)tag;
            VersionUpdateItemViewModel existingItem = PendingItems.SingleOrDefault(c => c.Id == itemId);
            if (existingItem == null)
            {
                return;
            }
            if (this.UpdateButtonClicked != null)
            {
                this.UpdateButtonClicked(new List<QuadaRoAgentCommon.datacontracts.subscriptions.Strategy> { existingItem.WorkspaceTag });
            }
        }

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call when a property is changed
        /// </summary>
        /// <param name="name">Name of current property changed</param>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
