/*
 * Tracks which items have an update pending and turns that into a count and an indicator flag for
 * binding. Callers invoke SetPendingUpdate once per item key. It picks the newest version from the
 * list given, then adds, replaces or removes that key in PendingUpdates and passes the change on
 * to the optional UpdatesViewModel. The update command later hands a list of every pending version
 * to whatever is attached to UpdateButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using BelnoVio.Model;
using System.Runtime.InteropServices;
using QuadaRoAgentCommon.datacontracts.subscriptions;

namespace BelnoVio.ViewModels
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class DashboardViewModel : INotifyPropertyChanged
    {
        public event AgentUI.UpdateButtonClickedDelegate UpdateButtonClicked;

        /// <summary>
        /// Keyed by the caller's item key and holding the newest version chosen for that key; its
        /// size drives PendingUpdateCount and DisplayUpdateEllipse.
        /// </summary>
        private Dictionary<string, QuadaRoAgentCommon.datacontracts.subscriptions.Strategy> PendingUpdates { get; set; }
        private int _pendingUpdateCount;
        private bool _displayUpdateEllipse;
        private bool _updateVisible;


        /// <summary>
        /// Optional: every call on it below is guarded by a null check, so the dashboard also works
        /// when built with the parameterless constructor.
        /// </summary>
        public UpdatesViewModel VersionsPendingViewModel;

        public DashboardViewModel()
        {
            InitViewModel();
        }

        public DashboardViewModel(UpdatesViewModel versionsPendingViewModel)
        {
            // InitViewModel runs first, so the dictionary and the command exist before the updates
            // view is attached.
            InitViewModel();
            VersionsPendingViewModel = versionsPendingViewModel;
        }

        private void InitViewModel()
        {
            PendingUpdates = new Dictionary<string, QuadaRoAgentCommon.datacontracts.subscriptions.Strategy>();
            CreateUpdatePendingCountCommand();
            // Always false here because the dictionary was just created; it sets the bound value
            // explicitly at start.
            DisplayUpdateEllipse = PendingUpdates.Count > 0;
        }

        public int PendingUpdateCount
        {
            get { return _pendingUpdateCount; }
            set { _pendingUpdateCount = value; OnPropertyChanged("PendingUpdateCount"); }
        }

        public bool DisplayUpdateEllipse
        {
            get { return _displayUpdateEllipse; }
            set { _displayUpdateEllipse = value; OnPropertyChanged("DisplayUpdateEllipse"); }
        }

        public bool UpdateVisible
        {
            get { return _updateVisible; }
            set { _updateVisible = value; OnPropertyChanged("UpdateVisible"); }
        }

       public void SetPendingUpdate(string key, Interactions.Info itemInfo, List<QuadaRoAgentCommon.datacontracts.subscriptions.Strategy> versions)
        {
           

            var isPending = itemInfo.IsPendingUpdate;
           
            // Number is parsed as an int, so the ordering is numeric. For versions "3", "12" and
            // "7" this picks "12", where string ordering would pick "7". A non-numeric Number
            // makes int.Parse throw, and an empty list gives null.
            var updatedVersion = (from version in versions
                orderby int.Parse(version.Number) descending
                select version).Take(1).SingleOrDefault();

            if (isPending)
            {
                // Only a pending item whose newest version has DO_NOT_USE status is recorded; any
                // other pending item leaves the dictionary as it is.
                if (updatedVersion != null && updatedVersion.StatusValue == VersionStatus.DO_NOT_USE)
                {
                    if (PendingUpdates.ContainsKey(key))
                    {
                        PendingUpdates[key] = updatedVersion;
                        if (VersionsPendingViewModel != null)
                            VersionsPendingViewModel.NotifyStatusChange(updatedVersion.StrategyID, itemInfo.hasWorkspace, itemInfo.status);
                    }
                    else
                    {
                        PendingUpdates.Add(key, updatedVersion);

                        // A newly tracked key is described to the updates view from the version
                        // itself, and MinBuild takes the first build entry, or empty when there
                        // are none.
                        var item = new Interactions.Info()
                        {
                            name = updatedVersion.ItemName, ActiveVersionNumber = updatedVersion.Number,
                            status = Utils.GeneralUtils.GetStatusfromVersionStatus(updatedVersion.StatusValue),
                            tagData = updatedVersion, expiration = updatedVersion.Expiration, hasWorkspace  = itemInfo.hasWorkspace,
                            targetForWorkspace = updatedVersion, ID = updatedVersion.StrategyID,
                            association = updatedVersion.Association,
                            trialFinalization = updatedVersion.TrialFinalization,
                            MinBuild = updatedVersion.Builds.Count>0?updatedVersion.Builds[0]:string.Empty
                        };

                        if (VersionsPendingViewModel != null)
                            VersionsPendingViewModel.NotifyItemAdded(item);
                    }
                }
            }
            else
            {
                //Remove from list if exists.
                if (PendingUpdates.ContainsKey(key))
                {
                    PendingUpdates.Remove(key);
                }

                // Forwarded whether or not the key was in the dictionary, as long as a newest
                // version exists.
                if (updatedVersion != null)
                    NotifyStatusChanged(updatedVersion.StrategyID, itemInfo);
            }
            // Both bound values are recomputed after every call, whichever branch ran.
            PendingUpdateCount = PendingUpdates.Count();
            DisplayUpdateEllipse = PendingUpdates.Count > 0;

            if (VersionsPendingViewModel != null)
                VersionsPendingViewModel.EnableCheckingDisplay(false);
            
        }

        private void NotifyStatusChanged(int id, Interactions.Info itemInfo)
        {
            if (VersionsPendingViewModel != null)
                VersionsPendingViewModel.NotifyStatusChange(id, itemInfo.hasWorkspace, itemInfo.status);
        }

        public ICommand UpdatePendingCountCommand { get; internal set; }
        private bool CanExecuteUpdatePendingCountCommand()
        {
            return true;
        }

        private void CreateUpdatePendingCountCommand()
        {
            UpdatePendingCountCommand = new RelayCommand(param => UpdatePendingCountCommandExecute(),
                param => CanExecuteUpdatePendingCountCommand());
        }

        public void UpdatePendingCountCommandExecute()
        {
            // Does nothing unless a handler is attached. The handler gets a new list copied from
            // the dictionary values, so later changes to PendingUpdates do not alter the list it
            // received.
            if (UpdateButtonClicked != null)
            {
                if (VersionsPendingViewModel != null)
                    VersionsPendingViewModel.EnableCheckingDisplay(true);
                UpdateButtonClicked(PendingUpdates.Values.ToList());
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
       #endregion
    }
}
