/*
 * Shows the user's subscribed and trial strategies as two lists of StrategyDashboardItem controls,
 * and passes clicks from those items, the version-update view and the trading-app view out through
 * public events. Add creates or refreshes one item per name under a lock. It keeps each list in
 * name order through the sorted infos and infot tables, and moves an item to the other list when
 * its association changes; Remove and Clear undo this work. Closing only hides the window, and
 * Show or the first Loaded event brings it to the front with Win32 z-order calls. The
 * check-subscriptions link starts a refresh on a worker thread and is re-enabled through the
 * window's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using com.quadaro.commons;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Interactions;
using BelnoVio.ViewModels;
using BelnoVio.Views;
using System.Linq;

namespace BelnoVio
{
    /// <summary>
    /// Interaction logic for Dashboard.xaml
    /// </summary>
    public partial class Dashboard : Window, IUIDialog, IUIDialogSubView
    {
        #region DllImport
        
        /// <summary>
        /// Defines Windows 32bit user interface management functions.
        /// </summary>
        /// <param name="hWnd">
        /// The window handle.
        /// </param>
        /// <returns>
        /// Flag indicating a successful or unsuccessful call.
        /// </returns>
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Win32 ShowWindow command values; of these, only SW_RESTORE is passed, when
        /// BringWindowToForeground finds the window minimized.
        /// </summary>
        const int SW_HIDE               = 0;
        const int SW_SHOWNORMAL         = 1;
        const int SW_SHOWMINIMIZED      = 2;
        const int SW_SHOWMAXIMIZED      = 3;
        const int SW_SHOWNOACTIVATE     = 4;
        const int SW_RESTORE            = 9;
        const int SW_SHOWDEFAULT        = 10;

       /// <summary>
        /// Defines Windows 32bit user interface management functions.
        /// </summary>
        /// <param name="hWnd">
        /// The window handle.
        /// </param>
        /// <param name="hWndInsertAfter">
        /// The window to insert.
        /// </param>
        /// <param name="X">
        /// Horizontal coordinate of window to focus.
        /// </param>
        /// <param name="Y">
        /// Vertical coordiante of window to focus.
        /// </param>
        /// <param name="cx">
        /// The horizontal size of the window.
        /// </param>
        /// <param name="cy">
        /// The vertical size of the window.
        /// </param>
        /// <param name="uFlags">
        /// The window sizing and positioning flags.
        /// </param>
        /// <returns>
        /// Flag indicating a successful or unsuccessful call.
        /// </returns>
        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// The set window position SWP_NOSIZE constant.
        /// </summary>
        const uint SWP_NOSIZE   = 0x0001;

        /// <summary>
        /// The set window position SWP_NOMOVE constant.
        /// </summary>
        const uint SWP_NOMOVE   = 0x0002;

        /// <summary>
        /// The set window position SWP_NOACTIVATE constant.
        /// </summary>
        const uint SWP_NOACTIVATE = 0x0010;

        /// <summary>
        /// The set window position constant.
        /// </summary>
        const int HWND_TOPMOST = -1;

        /// <summary>
        /// The set window position constant.
        /// </summary>
        const int HWND_NOTOPMOST = -2;

        /// <summary>
        /// Longest name shown on an item label; a 40-character name shows as its first 32
        /// characters plus "...", while the full name stays in the tooltip and in itemLabel.Tag.
        /// </summary>
        const int ITEM_NAME_MAX_LENGHT = 32;
        
        /// <summary>
        /// Defines Windows 32bit user interface management functions.
        /// </summary>
        /// <param name="hWnd">
        /// The window handle.
        /// </param>
        /// <param name="nCmdShow">
        /// Command parameter.
        /// </param>
        /// <returns>
        /// Flag indicating a successful or unsuccessful call.
        /// </returns>
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);


        /// <summary>
        /// Defines Windows 32bit user interface management functions.
        /// </summary>
        /// <param name="hwnd">
        /// The window handle.
        /// </param>
        /// <returns>
        /// Flag indicating a successful or unsuccessful call.
        /// </returns>
        [DllImport("user32.dll")]
        static extern int BringWindowToTop(IntPtr hwnd);

        /// <summary>
        /// The set window position constant.
        /// </summary>
        private const uint flags = SWP_NOSIZE | SWP_NOMOVE;

        #endregion
        /// <summary>
        /// Refreshes the subscription list.
        /// </summary>
        public delegate void RefreshSubscriptions();

        /// <summary>
        /// Carries the clicked object, which the version view's handlers in this class cast to
        /// Strategy.
        /// </summary>
        public delegate void UpdateButtonClickedDelegate(object tag);


        /// <summary>
        /// Handles visibility of Daily Logic?Charts check box.
        /// </summary>
        /// <param name="display">
        /// To display charts Or not.
        /// </param>
        public delegate void DailyLogicDisplayDelegate(bool display);

        /// <summary>
        /// Launches the named trading app for a product.
        /// </summary>
        public delegate void LaunchTradingAppDelegate(Strategy product, string tAppName);

        public delegate void UpdateWorkspaceButtonAsync(StrategyDashboardItem item);

        /// <summary>
        /// Lets the worker thread marshal the link's enabled state onto the window's dispatcher.
        /// </summary>
        private delegate void _EnableLink(bool enable);

        /// <summary>
        /// Lets the check-subscriptions click run submitSubscriptionRefresh asynchronously through
        /// BeginInvoke, off the UI thread.
        /// </summary>
        private delegate void _submitSubscriptionRefresh();

        protected delegate void UpdateViewWorkspaceDelegate(StrategyDashboardItem item);

        /// <summary>
        /// delegate used to close the version view.
        /// </summary>
        public delegate void VersionCloseDelegate();

        /// <summary>
        /// Starts true so the first Loaded event brings the window forward; Show sets it again when
        /// the window has no handle yet and so cannot be raised directly.
        /// </summary>
        protected bool showPending = true;

        /// <summary>
        /// Handle refresh subscription button press.
        /// </summary>
        public event RefreshSubscriptions OnRefreshSubscriptions;

        /// <summary>
        /// Handles workspace item click events.
        /// </summary>
        public event StrategyDashboardItem.ItemClicked OnItemClicked;

        /// <summary>
        /// Handles workspace view button click events.
        /// </summary>
        public event ViewWorkspaceButton.Click OnViewWorkspaceClicked;

        /// <summary>
        /// Handles update workspace view button async event.
        /// </summary>
        public event UpdateWorkspaceButtonAsync OnUpdateWorkspaceButton;

        /// <summary>
        /// Handles event for Update button, triggered when the Version View Update
        /// button is clicked
        /// </summary>
        public event AgentUI.UpdateButtonClickedDelegate UpdateButtonClicked;

        /// <summary>
        /// Handles the event for Update Versions button, triggered when the Versions
        /// button is clicked.
        /// </summary>
        public event UpdateButtonClickedDelegate UpdateVersionsButtonClicked;

        /// <summary>
        /// Handles the event when the Daily Logic checkbox is checked.
        /// </summary>
        public event DailyLogicDisplayDelegate DailyLogicDisplayChecked;

        /// <summary>
        /// Handles the event when the Launch button is clicked with trading app name
        /// </summary>
        public event LaunchTradingAppDelegate OnLaunchTradingApp;

        /// <summary>
        /// Subscription infos keyed by full name; the sorted key order gives the position at which
        /// Add inserts each new item into strategyList.
        /// </summary>
        SortedList<string, BelnoVio.Interactions.Info> infos = new SortedList<string, BelnoVio.Interactions.Info>();
        /// <summary>
        /// Trial infos keyed by full name, used the same way for strategyTrialList.
        /// </summary>
        SortedList<string, BelnoVio.Interactions.Info> infot = new SortedList<string, BelnoVio.Interactions.Info>();
        /// <summary>
        /// Held while infos, infot and the two child lists change together, so a table and its list
        /// stay in step.
        /// </summary>
        private object locker = new object(); 

        /// <summary>
        /// Gets the View Model which powers this view.
        /// </summary>
        public ViewModels.DashboardViewModel ViewModel
        {
            // The view model is created lazily. The version update view keeps its own
            // VersionUpdateViewModel, which is no UpdatesViewModel, so none is shared here.
            get { return _viewModel ?? (_viewModel = new DashboardViewModel()); }
        }

        /// <summary>
        /// Backing field for the lazily created view model.
        /// </summary>
        DashboardViewModel _viewModel;

        /// <summary>
        /// Creates a new <see cref="Dashboard"/> instance.
        /// </summary>
        public Dashboard()
        {
            InitializeComponent();
            // The view model must exist before bindings run, so it is assigned as DataContext
            // right after the XAML is built; txtUpdates is pointed at the same instance.
            this.DataContext = ViewModel;
            txtUpdates.DataContext = ViewModel;
            // A refresh request from either the welcome dialog or the connection-issue dialog is
            // passed on as OnRefreshSubscriptions.
            welcomeDialog.OnRefreshSubscriptions += welcomeDialog_OnRefreshSubscriptions;
            connectionIssue.OnRefreshSubscriptions += connectionIssue_OnRefreshSubscriptions;
        }

        private void Window_Loaded(object sender, EventArgs e)
        {

            // If Show was called before the window had a handle, the deferred raise happens here;
            // the flag is then cleared so later loads don't raise the window again.
            if (showPending)
            {
                BringWindowToForeground();
            }
            showPending = false;
            // The += copies the delegate value these events hold at this moment. Handlers must
            // therefore be attached to UpdateButtonClicked and UpdateVersionsButtonClicked before
            // the window loads; handlers added later are not passed on.
            ViewModel.UpdateButtonClicked += UpdateButtonClicked;
            versionUpdateView.ViewModel.UpdateButtonClicked += UpdateVersionsButtonClicked;
            versionUpdateView.ViewModel.CloseButtonClicked += UpdateVersionCloseClicked;
            versionUpdateView.ViewModel.DailyLogicDisplayChecked += ViewModelDailyLogicDisplayChecked;
            versionUpdateView.ViewModel.WorkspaceLaunchClicked += ViewModelWorkspaceControlClicked;
            versionUpdateView.ViewModel.VersionRequiredClicked += ViewModel_VersionRequiredClicked;
            versionUpdateView.ViewModel.SubscribeClicked += ViewModel_SubscribeClicked;
            versionTradingAppView.ViewModel.LaunchButtonClicked += ViewModelLaunchButtonClicked;
            versionTradingAppView.ViewModel.CancelButtonClicked += ViewModelCancelButtonClicked;
        }

        private void ViewModelCancelButtonClicked()
        {
            // Clears the trading-app list by handing it an empty Strategy before hiding the view.
            versionTradingAppView.ViewModel.SetTradingApps(new Strategy());
            versionTradingAppView.Show(false);
        }

        private void ViewModelLaunchButtonClicked(Strategy product, string tAppName)
        {
            if (OnLaunchTradingApp != null)
            {
                OnLaunchTradingApp(product, tAppName);
            }
        }

        private void ViewModelDailyLogicDisplayChecked(bool display)
        {
            if (DailyLogicDisplayChecked != null)
            {
                DailyLogicDisplayChecked(display);
            }
        }

        private void ViewModel_SubscribeClicked(object tag)
        {
            // The tag must be a Strategy, or the cast throws; its item name is turned into the
            // friendly name the subscription page expects.
            Strategy strategy = (Strategy)tag;
            string friendlyName = AgentUI.GetSeoFriendlyName(strategy.ItemName);
            AgentUI.ShowSubscriptionPage(friendlyName);
        }

        private void ViewModel_VersionRequiredClicked(object tag)
        {
            Strategy Strategy = (Strategy)tag;
            AgentUI.ShowNewVersionPage();
        }

        private void ViewModelWorkspaceControlClicked(object tag)
        {
            if (OnViewWorkspaceClicked != null)
            {
                OnViewWorkspaceClicked(tag);
            }
        }

        private void UpdateVersionCloseClicked()
        {
            versionUpdateView.Show(false);
        }

        public void TriggerConnectingIssueDialog(bool visible, string message)
        {
            // Visibility is read before it is changed, so the early return below depends on the
            // dialog's prior state, not on the new one.
            bool previouslyHidden = (connectionIssue.Visibility != Visibility.Visible);

            connectionIssue.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            
            // If the dialog was already showing, its details box and text are left as they were;
            // only a dialog that was hidden gets the new message, and its details box starts
            // hidden.
            if (!previouslyHidden) return;
            
            connectionIssue.techEdit.Visibility = Visibility.Hidden;
            connectionIssue.techEdit.Text = message;
        }

        public void TriggerUpdateVersionsView()
        {
            // Asks the view model to recompute the pending-update count, which HasValues reads.
            ViewModel.UpdatePendingCountCommandExecute();
        }

        private void connectionIssue_OnRefreshSubscriptions()
        {
            if(OnRefreshSubscriptions != null)
            {
                OnRefreshSubscriptions();
            }
        }

        private void welcomeDialog_OnRefreshSubscriptions()
        {
            if (OnRefreshSubscriptions != null)
            {
                OnRefreshSubscriptions();
            }
        }

        private void viewWorkspace_OnClick(object tag)
        {
            if (OnViewWorkspaceClicked != null)
            {
                OnViewWorkspaceClicked(tag);
            }
        }

        private void viewWorkspace_OnSubscribeClick(object tag)
        {
            // Same handling as ViewModel_SubscribeClicked, for the subscribe button on a dashboard
            // item's workspace control.
            Strategy strategy = (Strategy)tag;
            string friendlyName = AgentUI.GetSeoFriendlyName(strategy.ItemName);
            AgentUI.ShowSubscriptionPage(friendlyName);
        }

        private void viewWorkspace_OnVersionRequiredClick(object tag)
        {
            Strategy Strategy = (Strategy)tag;
            AgentUI.ShowNewVersionPage();
        }

        private void item_OnItemClicked(object tag)
        {
            if (OnItemClicked != null)
            {
                OnItemClicked(tag);
            }
        }

        private void manageSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(BelnoVio.Properties.Settings.Default.manageSubUri));
        }

        /// <summary>
        /// Prevents the Dashboard from closing.  Just hide it.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps this instance alive, so later calls to Show reuse it with
            // its items intact.
            e.Cancel = true;
            this.Hide();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // When there are subscriptions but no trials, selects the entry at index 1 of
            // TrialSubscritionHolder on each activation.
            if (strategyList.Children.Count > 0 && strategyTrialList.Children.Count == 0)
            {
                TrialSubscritionHolder.SelectedIndex = 1;
            }
        }

        private void checkForSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            if (lnkCheckSubs.IsEnabled)
            {
                // Disabling the link first keeps repeated clicks from starting overlapping
                // refreshes; submitSubscriptionRefresh turns it back on in its finally block.
                lnkCheckSubs.IsEnabled = false;
                // Invoking an empty delegate at Background priority lets queued work of higher
                // priority, such as rendering the disabled link, run before the refresh starts.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                Thread.Sleep(100);
                _submitSubscriptionRefresh submitSubscriptionRefresh = new _submitSubscriptionRefresh(this.submitSubscriptionRefresh);
                // Runs submitSubscriptionRefresh on a thread-pool thread, so
                // OnRefreshSubscriptions handlers are raised off the UI thread.
                submitSubscriptionRefresh.BeginInvoke(null, null);
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                Thread.Sleep(100);
            }
        }

        public void HideDialogs()
        {
            connectingDialog.Visibility = Visibility.Hidden;
            welcomeDialog.Visibility = Visibility.Hidden;
            // Hiding the connecting and welcome overlays is paired with making the view model's
            // update area visible.
            ViewModel.UpdateVisible = true;
        }

        public long DownloadCount()
        {
            long count = 0;

            // An item counts as downloading while its downloading grid is visible. Add shows that
            // grid only for Status.Downloading, so the result is the number of items in both lists
            // last reported as downloading.
            foreach (StrategyDashboardItem item in strategyList.Children)
            {
                if (item.downloadingGrid.Visibility == Visibility.Visible)
                {
                    count++;
                }
            }
            foreach (StrategyDashboardItem item in strategyTrialList.Children)
            {
                if (item.downloadingGrid.Visibility == Visibility.Visible)
                {
                    count++;
                }
            }

            return count;
        }

        public void Add(BelnoVio.Interactions.Info itemInfo)
        {
            lock (locker)
            {
                StrategyDashboardItem item = null;
                // An item in Status.Error never gets a workspace, even when its info says it has
                // one.
                bool itemHasWorkspace = itemInfo.status != Status.Error && itemInfo.hasWorkspace;

                Log4NetHelper.LogInstance.InfoFormat("Adding Dashboard item, {0}:{1}:{2}:{3}", itemInfo.name, itemHasWorkspace, itemInfo.status, itemInfo.ActiveVersionNumber);

                // tagData must be an Item whose Versions list is non-empty, and whose last version
                // has at least one build, or the lines below throw.
                List<Strategy> versions = ((Item)itemInfo.tagData).Versions;
                ViewModel.SetPendingUpdate(itemInfo.name, itemInfo, versions);
                
                // The first build of the last version in the list is the version handed to a newly
                // created item.
                string version = versions.Last().Builds.First();


                if (itemInfo.association == AssociationType.Subscription)
                {
                    // Items are matched by the full name stored in itemLabel.Tag, not by the
                    // truncated label text. Cast requires every child of the list to be a
                    // StrategyDashboardItem.
                    var searches = strategyList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemInfo.name);
                    if (!searches.Any())
                    {
                        // Subscriptions get DateTime.MaxValue as their trial end, whereas trials
                        // below take itemInfo.trialFinalization.
                        item = new StrategyDashboardItem(new StrategyDashboardItemContext(version, AssociationType.Subscription, DateTime.MaxValue, itemHasWorkspace));

                        item.alertImage.Visibility = Visibility.Hidden;
                        item.itemLabel.Text = itemInfo.name.Length > ITEM_NAME_MAX_LENGHT ? itemInfo.name.Substring(0, ITEM_NAME_MAX_LENGHT) + "..." : itemInfo.name;
                        item.itemLabelLink.Tag = AgentUI.GetSeoFriendlyName(itemInfo.name);
                        item.itemLabelLink.NavigateUri = new Uri("http://localhost");
                        item.itemLabel.ToolTip = itemInfo.name;
                        item.itemLabel.Tag = itemInfo.name;
                        item.viewVersions.Text = itemInfo.ActiveVersionNumber;
                        item.Tag = itemInfo.tagData;
                        // Worked example: with infos holding Alpha and Gamma, adding Beta gives
                        // index 1, which is less than Count-1 = 2, so the item is inserted at
                        // position 1. Adding Zeta gives index 3, which equals Count-1, so the item
                        // is appended. This matches the list's order only while children and keys
                        // are kept in step.
                        int index = infos.IndexOfKey(itemInfo.name);
                        if (index < 0)
                        {
                            infos.Add(itemInfo.name, itemInfo);
                        }
                        index = infos.IndexOfKey(itemInfo.name);
                        if (index < infos.Count - 1 && index >= 0)
                        {
                            strategyList.Children.Insert(index, item);
                        }
                        else
                        {
                            strategyList.Children.Add(item);
                        }

                        item.OnItemClicked += item_OnItemClicked;
                        item.viewWorkspace.OnViewWorkspaceClick += viewWorkspace_OnClick;
                        item.viewWorkspace.OnSubscribeClick += viewWorkspace_OnSubscribeClick;
                        item.viewWorkspace.OnVersionRequiredClick += viewWorkspace_OnVersionRequiredClick;

                        Log4NetHelper.LogInstance.InfoFormat("Dashboard subscription item, {0}", item.Name);
                    }
                    else
                    {
                        // An existing subscription item only has its version text refreshed; its
                        // other settings stay as first created.
                        item = searches.FirstOrDefault();
                        if (item != null)
                        {
                            item.viewVersions.Text = itemInfo.ActiveVersionNumber;
                        }
                    }
                    // A name that has become a subscription is taken out of the trial list and the
                    // trial table, so it appears in only one list.
                    var trialMatches = strategyTrialList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemInfo.name);
                    var trialItem = trialMatches.FirstOrDefault();
                    if (trialItem != null)
                    {
                        strategyTrialList.Children.Remove(trialItem);
                        infot.Remove(itemInfo.name);
                    }
                }
                else if (itemInfo.association == AssociationType.Trial)
                {
                    var searches = strategyTrialList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemInfo.name);
                    if (!searches.Any())
                    {
                        // New trial items carry the trial end date from the info into their
                        // context.
                        item = new StrategyDashboardItem(new StrategyDashboardItemContext(version, AssociationType.Trial, itemInfo.trialFinalization, itemHasWorkspace));

                        item.alertImage.Visibility = Visibility.Hidden;
                        item.itemLabel.Text = itemInfo.name.Length > ITEM_NAME_MAX_LENGHT ? itemInfo.name.Substring(0, ITEM_NAME_MAX_LENGHT) + "..." : itemInfo.name;
                        item.itemLabel.ToolTip = itemInfo.name;
                        item.itemLabel.Tag = itemInfo.name;
                        item.itemLabelLink.NavigateUri = new Uri("http://localhost");
                        item.itemLabelLink.Tag = AgentUI.GetSeoFriendlyName(itemInfo.name);
                        item.viewVersions.Text = itemInfo.ActiveVersionNumber;
                        item.Tag = itemInfo.tagData;
                        int index = infot.IndexOfKey(itemInfo.name);
                        if (index < 0)
                        {
                            infot.Add(itemInfo.name, itemInfo);
                        }
                        index = infot.IndexOfKey(itemInfo.name);
                        if (index < infot.Count - 1 && index >= 0)
                        {
                            strategyTrialList.Children.Insert(index, item);
                        }
                        else
                        {
                            strategyTrialList.Children.Add(item);
                        }

                        item.OnItemClicked += item_OnItemClicked;                        
                        item.viewWorkspace.OnViewWorkspaceClick += viewWorkspace_OnClick;
                        item.viewWorkspace.OnSubscribeClick += viewWorkspace_OnSubscribeClick;
                        item.viewWorkspace.OnVersionRequiredClick += viewWorkspace_OnVersionRequiredClick;

                        Log4NetHelper.LogInstance.InfoFormat("Dashboard trial item, {0}", item.Name);
                    }
                    else
                    {
                        item = searches.FirstOrDefault();
                        if (item != null)
                        {
                            item.viewVersions.Text = itemInfo.ActiveVersionNumber;
                            
                            // For an existing trial, the new end date is written into the item's
                            // context and UpdateUi is called so the item reflects it.
                            var context = item.Context;
                            context.TrialFinalization = itemInfo.trialFinalization;
                            item.UpdateUi(context);
                        }
                    }

                    
                    // A name that has become a trial is taken out of the subscription list and
                    // table, mirroring the subscription branch.
                    var subMatches = strategyList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemInfo.name);
                    var subItem = subMatches.FirstOrDefault();
                    if (subItem != null)
                    {
                        strategyList.Children.Remove(subItem);
                        infos.Remove(itemInfo.name);
                    }
                    
                }

                // The settings from here on run for both new and existing items, so each Add
                // brings workspace, download and alert state up to date.
                item.viewWorkspace.Tag = itemInfo.targetForWorkspace;
                item.viewWorkspace.ViewWorkspaceEnable = itemHasWorkspace;
                // The downloading and standard grids are kept mutually exclusive:
                // Status.Downloading shows only the first, and any other status shows only the
                // second.
                item.downloadingGrid.Visibility = itemInfo.status != Status.Downloading ? Visibility.Hidden : Visibility.Visible;
                item.standardGrid.Visibility = itemInfo.status == Status.Downloading ? Visibility.Hidden : Visibility.Visible;

                Log4NetHelper.LogInstance.InfoFormat("Dashboard button state, {0}:STS|{1}:DWNL|{2}:STDR|{3}", item.Name, itemInfo.status, item.downloadingGrid.Visibility, item.standardGrid.Visibility);

                // The alert is hidden only when an item is created. Once an Expiring status shows
                // it, later Adds leave it visible until the item is removed and re-added.
                bool alertVisible = item.alertImage.Visibility == Visibility.Visible;
                if (!alertVisible)
                {
                    item.alertImage.Visibility = itemInfo.status == Status.Expiring ? Visibility.Visible : Visibility.Hidden;
                }

                // Called last, after ViewWorkspaceEnable has been set for this update.
                item.viewWorkspace.UpdateOpacity();
            }
        }

        public void Show(bool show)
        {
            if (show)
            {
                base.Show();
                // Before the first show builds the native window, Handle is IntPtr.Zero; in that
                // case the raise is deferred to Window_Loaded through showPending.
                WindowInteropHelper interHelper = new WindowInteropHelper(this);

                if (interHelper.Handle != IntPtr.Zero)
                {
                    BringWindowToForeground();
                }
                else
                {
                    showPending = true;
                }
            }
            else
            {
                this.Hide();
            }
        }

        public void Remove(string itemName)
        {
            try
            {
                if (strategyList.Children.Count > 0)
                {
                    // Matches on the full name in itemLabel.Tag, as Add does.
                    var searches = strategyList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemName);
                    if (searches.Any())
                    {
                        // ToList copies the matches first, because the query reads
                        // strategyList.Children lazily and removing children while it is still
                        // being enumerated would change the collection under it.
                        foreach (StrategyDashboardItem item in searches.OfType<StrategyDashboardItem>().ToList())
                        {
                            lock (locker)
                            {
                                infos.Remove((string)item.itemLabel.Tag);
                                strategyList.Children.Remove(item);
                            }
                            // The handlers are detached outside the lock, after the item has left
                            // the list.
                            item.OnItemClicked -= item_OnItemClicked;
                            item.viewWorkspace.OnViewWorkspaceClick -= viewWorkspace_OnClick;
                        }
                    }
                }

                if (strategyTrialList.Children.Count > 0)
                {
                    var searches = strategyTrialList.Children.Cast<StrategyDashboardItem>().Where(searchItem => (string)searchItem.itemLabel.Tag == itemName);
                    if (searches.Any())
                    {
                        foreach (StrategyDashboardItem item in searches.OfType<StrategyDashboardItem>().ToList())
                        {
                            lock (locker)
                            { 
                                infot.Remove((string)item.itemLabel.Tag);
                                strategyTrialList.Children.Remove(item);
                            }
                            item.OnItemClicked -= item_OnItemClicked;
                            item.viewWorkspace.OnViewWorkspaceClick -= viewWorkspace_OnClick;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors while removing are logged and swallowed, so callers never see an
                // exception from Remove.
                Log4NetHelper.LogInstance.Error("Unable to remove sub/trials from list", e);
            }
        }

        public void Clear()
        {
            // Both tables and both lists are emptied under one lock, so Add never sees a table
            // that disagrees with its list.
            lock (locker)
            {
                infos.Clear();
                strategyList.Children.Clear();
                infot.Clear();
                strategyTrialList.Children.Clear();
            }
         }

        protected void BringWindowToForeground()
        {
            WindowInteropHelper interHelper = new WindowInteropHelper(this);
            var hwnd = interHelper.Handle;

            IntPtr hWndTopmost = new IntPtr(HWND_TOPMOST);
            IntPtr hWndNoTopmost = new IntPtr(HWND_NOTOPMOST);

            // Making the window topmost and then not-topmost raises it above other windows without
            // leaving it pinned there; flags keep its size and position unchanged.
            this.Topmost = true;
            BringWindowToTop(hwnd);
            SetWindowPos(hwnd, hWndTopmost, 0, 0, 0, 0, flags);
            SetWindowPos(hwnd, hWndNoTopmost, 0, 0, 0, 0, flags);
            this.Topmost = false;
            BringWindowToTop(hwnd);

            // A minimized window is restored before Activate, since raising it in the z-order
            // alone would leave it minimized.
            if (IsIconic(hwnd))
            {
                ShowWindow(hwnd, SW_RESTORE);
            }
            this.Activate();
        }

        private void subscriptionsHelp_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The storyboard is looked up from the help panel's resources, and the panel is made
            // visible before the animation starts.
            var sb = (Storyboard)this.mySubscriptionHelp.FindResource("OnShowMySubHelp");
            this.mySubscriptionHelp.Visibility = Visibility.Visible;
            sb.Begin();
        }

        private void submitSubscriptionRefresh()
        {
            // Runs on the worker thread started from checkForSubscriptions_Click. A failing
            // handler is logged, and the finally block re-enables the link in every case.
            try
            {
                if (OnRefreshSubscriptions != null)
                {
                    OnRefreshSubscriptions();
                }
            }
            catch(Exception e)
            {
                Log4NetHelper.LogInstance.Error(e.Message, e);
            }
            finally
            {
                EnableCheckSubscriptionsLink(true);
            }
        }

        private void EnableCheckSubscriptionsLink(bool enable)
        {
            _EnableLink enableCheckSubscriptionsRefreshButton = new _EnableLink(_EnableCheckSubscriptionsLink);
            // This runs off the UI thread, so the link's IsEnabled is set through the window's
            // dispatcher at Send priority, which waits until the UI thread has applied it.
            this.Dispatcher.Invoke(DispatcherPriority.Send, enableCheckSubscriptionsRefreshButton, enable);
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
            Thread.Sleep(100);
        }

        private void _EnableCheckSubscriptionsLink(bool enable)
        {
            lnkCheckSubs.IsEnabled = enable;
        }

        /// <summary>
        /// Gets a value indicating whether any Pending Updates are available.
        /// </summary>
        public bool HasValues
        {
            // Reads the count from the same view model that Add passes each item's versions to,
            // and that TriggerUpdateVersionsView asks to recompute.
            get { return ViewModel.PendingUpdateCount > 0; }
        }
    }
}
