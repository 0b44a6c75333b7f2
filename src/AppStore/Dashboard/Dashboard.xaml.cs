/*
 * Code-behind for the dashboard window that lists purchased and trial products as rows in two
 * panels, with update, trading-app, connection and other overlay dialogs above them. Add and
 * Remove keep each panel in step with a name-sorted map (infos for purchased, infot for trials),
 * so a row's position in its panel is its name's index in the map, and ArrangeZIndex gives
 * purchased rows falling z-indexes. Add, Remove and Clear share one lock. Clicks from rows and
 * subviews arrive through static DashboardEventManager events and the subview view models, and go
 * outward through this window's own events such as OnRefreshSubscriptions, OnItemClicked and
 * OnLaunchTradingApp. Closing only hides the window, and showing it before it has a window handle
 * leaves the bring-to-front step to Window_Loaded.
 */
using AppStore.Dashboard.Controls;
using com.quadaro.commons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using QuadaRoAgentServer.subscriptions;
using BelnoVio;
using BelnoVio.Interactions;
using BelnoVio.Model;
using BelnoVio.Properties;
using BelnoVio.Utils;
using BelnoVio.ViewModels;
using StrategyDashboardItemContext = AppStore.Dashboard.Controls.StrategyDashboardItemContext;

namespace AppStore.Dashboard
{
    public partial class Dashboard : IUIDialog, IUIDialogSubView
    {
        private DashboardViewModel _viewModel;
        private static int zindex = 10000;
        protected bool showPending = true;
        /// <summary>
        /// Purchased entries keyed by product name. SortedList keeps its keys ordered, so a key's
        /// index is the position its row takes in StrategyList; Add inserts here, and Remove and
        /// Clear delete, each under locker.
        /// </summary>
        private SortedList<String, Info> infos = new SortedList<string, Info>();
        /// <summary>
        /// Trial entries keyed by product name, kept in step with StrategyTrialList in the same
        /// way.
        /// </summary>
        private SortedList<String, Info> infot = new SortedList<string, Info>();
        /// <summary>
        /// Taken by Add, Remove and Clear so that a map and its panel change together.
        /// </summary>
        private Object locker = new Object();

        public  DashboardViewModel ViewModel
        {
            get
            {
                // Built on first read around the updates subview's view model, so it must not be
                // read before InitializeComponent has created that subview; the constructor first
                // reads it right after that call.
                return _viewModel ?? (_viewModel = new DashboardViewModel(DashboardUpdatesSubview.ViewModel));
            } 
        }

        public Dashboard()
        {
            // The language setting goes to the resource culture and to this thread's cultures
            // before InitializeComponent, so localized strings read while the markup loads, and
            // the title set below, use that language.
            var lng = GeneralUtils.Language;
            BelnoVio.Properties.Resources.Culture = new CultureInfo(lng);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lng);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lng);
            InitializeComponent();

            DataContext = ViewModel;
            
            TxtUpdates.DataContext = ViewModel;
            PartnerTxtUpdates.DataContext = ViewModel;

            this.Title = BelnoVio.Properties.Resources.TasDashboardTitle;

            // The no-products subview and the connection-issue dialog both send their refresh
            // request through ExecuteSubscriptionsRequest, which raises it again as this window's
            // OnRefreshSubscriptions.
            DashboardNoProductsSubview.OnRefreshSubscriptions += ExecuteSubscriptionsRequest;

            connectionIssue.OnRefreshSubscriptions += ExecuteSubscriptionsRequest;

            // These are static events, so the manager holds a reference to this window for as long
            // as the handlers stay attached.
            DashboardEventManager.OnOptionsLaunchClick += OnOptionsLaunchClicked;
            DashboardEventManager.LaunchPointClicked += OnLaunchPointClicked;
            DashboardEventManager.OnDashBoardClicked += OnDashboardClicked;

            // Each of the four partner values shows only its own logo, hides the trials tab, the
            // normal grid and the store links, and shows the partner grid; any other value gets
            // the default logo and layout. Clear repeats the store-link part of this choice.
            switch (GeneralUtils.PartnerInstalled)
            {
                case GeneralUtils.Partner.IXVIREL:
                    DefaultLogo.Visibility = Visibility.Collapsed;
                    IxvirelLogo.Visibility = Visibility.Visible;
                    TaldenixLogo.Visibility = Visibility.Collapsed;
                    GalaxyLogo.Visibility = Visibility.Collapsed;
                    ApexLogo.Visibility = Visibility.Collapsed;
                    tabTrials.Visibility = Visibility.Collapsed;
                    grdNormal.Visibility = Visibility.Collapsed;
                    grdPartner.Visibility = Visibility.Visible;
                    visitAppStore.Visibility = Visibility.Collapsed;
                    visitAppStoreLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.TALDENIX:
                    DefaultLogo.Visibility = Visibility.Collapsed;
                    IxvirelLogo.Visibility = Visibility.Collapsed;
                    TaldenixLogo.Visibility = Visibility.Visible;
                    GalaxyLogo.Visibility = Visibility.Collapsed;
                    ApexLogo.Visibility = Visibility.Collapsed;
                    tabTrials.Visibility = Visibility.Collapsed;
                    grdNormal.Visibility = Visibility.Collapsed;
                    grdPartner.Visibility = Visibility.Visible;
                    visitAppStore.Visibility = Visibility.Collapsed;
                    visitAppStoreLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.APEX:
                    DefaultLogo.Visibility = Visibility.Collapsed;
                    IxvirelLogo.Visibility = Visibility.Collapsed;
                    TaldenixLogo.Visibility = Visibility.Collapsed;
                    GalaxyLogo.Visibility = Visibility.Collapsed;
                    ApexLogo.Visibility = Visibility.Visible;
                    tabTrials.Visibility = Visibility.Collapsed;
                    grdNormal.Visibility = Visibility.Collapsed;
                    grdPartner.Visibility = Visibility.Visible;
                    visitAppStore.Visibility = Visibility.Collapsed;
                    visitAppStoreLink.Visibility = Visibility.Collapsed;
                    break;
                case GeneralUtils.Partner.GALAXY:
                    DefaultLogo.Visibility = Visibility.Collapsed;
                    IxvirelLogo.Visibility = Visibility.Collapsed;
                    TaldenixLogo.Visibility = Visibility.Collapsed;
                    GalaxyLogo.Visibility = Visibility.Visible;
                    ApexLogo.Visibility = Visibility.Collapsed;
                    tabTrials.Visibility = Visibility.Collapsed;
                    grdNormal.Visibility = Visibility.Collapsed;
                    grdPartner.Visibility = Visibility.Visible;
                    visitAppStore.Visibility = Visibility.Collapsed;
                    visitAppStoreLink.Visibility = Visibility.Collapsed;
                    break;
                default:
                    DefaultLogo.Visibility = Visibility.Visible;
                    IxvirelLogo.Visibility = Visibility.Collapsed;
                    TaldenixLogo.Visibility = Visibility.Collapsed;
                    GalaxyLogo.Visibility = Visibility.Collapsed;
                    ApexLogo.Visibility = Visibility.Collapsed;
                    tabTrials.Visibility = Visibility.Visible;
                    grdNormal.Visibility = Visibility.Visible;
                    grdPartner.Visibility = Visibility.Collapsed;
                    visitAppStore.Visibility = Visibility.Visible;
                    visitAppStoreLink.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Clearing Tag makes the next options click in OnOptionsLaunchClicked start from an empty
        /// popup. Scrolling and switching tabs also come here.
        /// </summary>
        private void OnDashboardClicked()
        {
            SubscriptionPopup.Tag = null;
            SubscriptionPopup.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Last point reported by LaunchPointClicked. OnOptionsLaunchClicked places the popup from
        /// it, so the point event has to arrive before the options event for the popup to sit at
        /// the clicked row.
        /// </summary>
        private Point current;

        private void OnLaunchPointClicked(Point launchPoint)
        {
            current = launchPoint;
        }

        /// <summary>
        /// All three branches do the same work: the new strategy becomes the Tag, the remove entry
        /// shows only for PURCHASED products, and the popup goes to the last launch point moved 29
        /// units down. For example, a launch point of (120, 300) gives a margin of (120, 329).
        /// strategy must be a Strategy, because as gives null otherwise and the Association read
        /// throws. When isPopupVisible is false the popup is Hidden, which keeps its layout space.
        /// </summary>
        private void OnOptionsLaunchClicked(Object strategy, bool isPopupVisible)
        {
            var selectedStrategy = strategy as Strategy;
            var existProduct = SubscriptionPopup.Tag as Strategy;

            if (existProduct == null)
            {
                SubscriptionPopup.Tag = selectedStrategy;
                MenuRemoveProduct.Visibility = selectedStrategy.Association.Equals(AssociationType.PURCHASED) ? Visibility.Visible : Visibility.Collapsed;
                SubscriptionPopup.Visibility = isPopupVisible ? Visibility.Visible : Visibility.Hidden;
                SubscriptionPopup.Margin = new Thickness(current.X, current.Y + 29, 0, 0);
            }
            else
            {
                if (selectedStrategy.StrategyID.Equals(existProduct.StrategyID))
                {
                    SubscriptionPopup.Tag = selectedStrategy;
                    MenuRemoveProduct.Visibility = selectedStrategy.Association.Equals(AssociationType.PURCHASED) ? Visibility.Visible : Visibility.Collapsed;
                    SubscriptionPopup.Visibility = isPopupVisible ? Visibility.Visible : Visibility.Hidden;
                    SubscriptionPopup.Margin = new Thickness(current.X, current.Y + 29, 0, 0);
                }
                else
                {
                    SubscriptionPopup.Tag = selectedStrategy;
                    MenuRemoveProduct.Visibility = selectedStrategy.Association.Equals(AssociationType.PURCHASED) ? Visibility.Visible : Visibility.Collapsed;
                    SubscriptionPopup.Visibility = isPopupVisible ? Visibility.Visible : Visibility.Hidden;
                    SubscriptionPopup.Margin = new Thickness(current.X, current.Y + 29, 0, 0);
                }
            }
        }
        
        /// <summary>
        /// showPending starts true, so the first load always brings the window forward; Show sets
        /// it again when it is called before a handle exists.
        /// </summary>
        private void Window_Loaded(object sender, EventArgs e)
        {
            if (showPending)
            {
                BringWindowToForeground();
            }
            showPending = false;

            // Adding this window's event field captures its delegate as it stands at this moment.
            // Handlers therefore have to be attached to UpdateButtonClicked and
            // UpdateVersionsButtonClicked before the window loads. Later ones are never reached,
            // and with none attached the += adds null, which does nothing.
            ViewModel.UpdateButtonClicked += UpdateButtonClicked;
            DashboardUpdatesSubview.ViewModel.UpdateButtonClicked += UpdateVersionsButtonClicked;
            DashboardUpdatesSubview.ViewModel.CloseButtonClicked += UpdateVersionCloseClicked;
            DashboardUpdatesSubview.ViewModel.DailyLogicDisplayChecked += ViewModelDailyLogicDisplayChecked;

            DashboardTAppsSubview.ViewModel.LaunchButtonClicked += ViewModelLaunchButtonClicked;
            DashboardTAppsSubview.ViewModel.CancelButtonClicked += ViewModelCancelButtonClicked;
            DashboardEventManager.SubViewCloseClicked += SubViewCloseClicked;
        }

        /// <summary>
        /// A close request from any subview goes through ShowOrHideSubView(false), which keeps the
        /// overlay up while another dialog is still showing.
        /// </summary>
        private void SubViewCloseClicked()
        {
           ShowOrHideSubView(false);
        }

        /// <summary>
        /// Resets the trading-app subview with an empty Strategy, then hides it and the overlay.
        /// </summary>
        private void ViewModelCancelButtonClicked()
        {
            DashboardTAppsSubview.ViewModel.SetTradingApps(new Strategy());
            DashboardTAppsSubview.Show(false);
            ShowOrHideSubView(false);
        }

        /// <summary>
        /// Passes the product and app name outward, then hides the overlay whether or not anyone is
        /// listening.
        /// </summary>
        private void ViewModelLaunchButtonClicked(Strategy product,string tAppName)
        {
            if (OnLaunchTradingApp != null)
            {
                OnLaunchTradingApp(product,tAppName);
            }
            ShowOrHideSubView(false);
        }
      
        private void ViewModelDailyLogicDisplayChecked(bool display)
        {
            if (DailyLogicDisplayChecked != null)
            {
                DailyLogicDisplayChecked(display);
            }
        }
        private void UpdateVersionCloseClicked()
        {
            DashboardUpdatesSubview.Visibility = Visibility.Collapsed;
            DashboardUpdatesSubview.Show(false);
            ShowOrHideSubView(false);
        }
        /// <summary>
        /// initialVisibility is true when the dialog was not visible before this call, and only
        /// then is the technical text replaced with message and collapsed. While the dialog stays
        /// visible, later calls change neither, so the first message is kept. Hiding uses Hidden,
        /// which ShowOrHideSubView needs before it collapses the overlay.
        /// </summary>
        public void TriggerConnectingIssueDialog(bool visible, string message)
        {
            bool initialVisibility = this.connectionIssue.Visibility!=Visibility.Visible;

            this.connectionIssue.Visibility = (visible ? Visibility.Visible : Visibility.Hidden);
            ShowOrHideSubView(visible);

            if(initialVisibility)
            {
                this.connectionIssue.techEdit.Visibility = Visibility.Collapsed;
                this.connectionIssue.techEdit.Text =  message;
            }
        }

        public void TriggerUpdateVersionsView()
        {
            this.ViewModel.UpdatePendingCountCommandExecute();
        }


        public delegate void RefreshSubscriptions();
        public event RefreshSubscriptions OnRefreshSubscriptions;

        /// <summary>
        /// Waits one second on the calling thread and then raises OnRefreshSubscriptions; with no
        /// subscribers it returns at once without waiting. When reached from OnTimedEvent it runs
        /// on the window's dispatcher, so the wait takes place on the UI thread.
        /// </summary>
        private void ExecuteSubscriptionsRequest()
        {
            if (OnRefreshSubscriptions != null)
            {
                System.Threading.Thread.Sleep(1000);
                OnRefreshSubscriptions();
            }
        }

        protected delegate void UpdateViewWorkspaceDelegate(DashboardItem item);
        public delegate void UpdateWorkspaceButtonAsync(DashboardItem item);

        public delegate void VersionCloseDelegate();

        private delegate void _EnableLink(bool enable);
        private delegate void _submitSubscriptionRefresh();

        public event DashboardItem.ItemClicked OnItemClicked;

        public event AgentUI.UpdateButtonClickedDelegate UpdateButtonClicked;
        public event AgentUI.UpdateButtonClickedDelegate UpdateVersionsButtonClicked;

        public delegate void DailyLogicDisplayDelegate(bool display);
        public event DailyLogicDisplayDelegate DailyLogicDisplayChecked;

        public delegate void LaunchTradingAppDelegate(Strategy product,String tAppName);
        public event LaunchTradingAppDelegate OnLaunchTradingApp;

        /// <summary>
        /// Attached to each new row's OnItemClicked in Add and detached in Remove. It hides the
        /// overlay first, then passes the row's tag outward.
        /// </summary>
        void item_OnItemClicked(object tag)
        {
            ShowOrHideSubView(false);
            if (OnItemClicked != null)
            {
                OnItemClicked(tag);
            }
        }
        
        private void manageSubscriptions_Click(object sender, RoutedEventArgs e)
        {
            // Starts a process for the URI held in the application settings.
            Process.Start(new ProcessStartInfo(Settings.Default.manageSubUri));
        }

        /// <summary>
        /// Cancelling the close keeps the window object alive and only hides it, so later Show
        /// calls reuse it; CloseAppButton_Click also ends up here.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // On every activation, when there are purchased rows and no trial rows, the tab
            // control switches to index 1.
            if ((StrategyList.Children.Count > 0) && (StrategyTrialList.Children.Count == 0))
            {
                this.TrialSubscritionHolder.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// One-shot: the timer stops itself on its first tick. The refresh is handed to the
        /// window's own dispatcher, since the tick comes on a thread-pool thread.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            System.Timers.Timer timer = (System.Timers.Timer)source;

            timer.Stop();

            // ApplicationIdle queues the request behind pending input and rendering. Invoke blocks
            // the timer thread until the request finishes, including ExecuteSubscriptionsRequest's
            // one-second wait.
            Dispatcher.Invoke(
                DispatcherPriority.ApplicationIdle
                , new ThreadStart(this.ExecuteSubscriptionsRequest));
        }
        /// <summary>
        /// A 10 ms timer defers the refresh request, so this method returns at once. The two
        /// callbacks are assigned, not added, so each call replaces earlier ones on
        /// ItemSingleton.Instance; both turn off the checking display in the versions-pending view
        /// model.
        /// </summary>
        public void CheckForSubscriptionsAsync()
        {
            System.Timers.Timer t = new System.Timers.Timer(10);
            t.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            t.Enabled = true;

            ItemSingleton.Instance.OnNoSubscriptionsChanged = () =>
                {
                    ViewModel.VersionsPendingViewModel.EnableCheckingDisplay(false);
                };
            ItemSingleton.Instance.OnSubscriptionProcessed = () =>
            {
                ViewModel.VersionsPendingViewModel.EnableCheckingDisplay(false);
            };
        }

        /// <summary>
        /// Collapses the connecting dialog and the no-products subview and turns the update area
        /// on. Both are left Collapsed rather than Hidden, which ShowOrHideSubView's check treats
        /// as still showing.
        /// </summary>
        public void HideDialogs()
        {
            connectingDialog.Visibility = Visibility.Collapsed;
            this.DashboardNoProductsSubview.Visibility = Visibility.Collapsed;
            ViewModel.UpdateVisible = true;
        }

        /// <summary>
        /// Counts the rows in both panels whose download indicator is Visible. Cast throws if
        /// either panel holds a child that is not a DashboardItem.
        /// </summary>
        public long DownloadCount()
        {
            long count = 0;

            var downloadingsSubs = StrategyList.Children.Cast<DashboardItem>().Select(each => each.DownloadingVisible);
            var downloadingsTrials= StrategyTrialList.Children.Cast<DashboardItem>().Select(each => each.DownloadingVisible);

            foreach (var element in downloadingsSubs)
            {
                if (element.Equals(Visibility.Visible))
                {
                    count += 1;
                }
            }

            foreach (var element in downloadingsTrials)
            {
                if (element.Equals(Visibility.Visible))
                {
                    count += 1;
                }
            }

            return count;
        }

        /// <summary>
        /// Gives purchased rows z-indexes that fall from the top of StrategyList to the bottom, so
        /// each row draws above the rows after it. idx is the row's sorted position; with isAdd the
        /// row is being appended. The method must run before the row enters the panel, because it
        /// reads the children as they are now. An empty panel gives the row Int32.MaxValue. With
        /// one existing row, idx 0 puts the new row at MaxValue and the old row at 0; any other idx
        /// does the reverse.
        /// </summary>
        private DashboardItem ArrangeZIndex(int idx, DashboardItem item, bool isAdd = false)
        {
            var zindex_min = 0;
            var zindex_max = Int32.MaxValue;

            // first one
            if (StrategyList.Children.Count.Equals(0))
            {
                item.SetValue(Panel.ZIndexProperty, zindex_max);
                return item;
            }

            if (StrategyList.Children.Count.Equals(1))
            {
                var existing = StrategyList.Children[StrategyList.Children.Count - 1] as DashboardItem;

                if (idx.Equals(0))
                {
                    existing.SetValue(Panel.ZIndexProperty, zindex_min);
                    item.SetValue(Panel.ZIndexProperty, zindex_max);
                }
                else
                {
                    existing.SetValue(Panel.ZIndexProperty, zindex_max);
                    item.SetValue(Panel.ZIndexProperty, zindex_min);
                }
                return item;
            }

            // For an appended row, Add passes the new key's map index, which is one past the last
            // existing row when the map and panel are in step, so subtracting one points at that
            // last row. Example: two rows with z MaxValue and 0, and a third name that sorts last:
            // idx 2 becomes 1, source is row 1 (z 0) and target is row 0 (z MaxValue).
            if (isAdd)
            {
                idx = idx - 1;
            }

            // The new row will take slot 0. The old first row drops to the midpoint between itself
            // and row 1, and the new row takes the old first row's value. With z MaxValue and 0,
            // the old row gets 0 + (2147483647 - 0) / 2 = 1073741823 and the new row gets
            // 2147483647.
            if (idx == 0)
            {
                var source = StrategyList.Children[idx + 1] as DashboardItem;
                var target = StrategyList.Children[idx] as DashboardItem;

                int sourceZindex = (Int32)source.GetValue(Panel.ZIndexProperty);
                int targetZindex = (Int32)target.GetValue(Panel.ZIndexProperty);

                int newTargetZindex = sourceZindex + (targetZindex - sourceZindex) / 2;
                target.SetValue(Panel.ZIndexProperty, newTargetZindex);
                item.SetValue(Panel.ZIndexProperty, targetZindex);
            }
            else
            {
                var source = StrategyList.Children[idx] as DashboardItem;
                var target = StrategyList.Children[idx - 1] as DashboardItem;

                int sourceZindex = (Int32)source.GetValue(Panel.ZIndexProperty);
                int targetZindex = (Int32)target.GetValue(Panel.ZIndexProperty);

                // Same midpoint as above, one slot down. An appended item goes below the source,
                // which keeps the midpoint; an inserted item goes between target and source and
                // takes the midpoint itself. Each insert halves a gap, so about 31 inserts into the
                // same gap exhaust the int range and two rows can end up with equal z-indexes.
                int newSourceZindex = sourceZindex + (targetZindex - sourceZindex) / 2;
                // In the append example above, source 0 and target MaxValue give 1073741823 to row
                // 1, and the new last row takes 0, so the order stays MaxValue, 1073741823, 0.
                if (isAdd)
                {
                    source.SetValue(Panel.ZIndexProperty, newSourceZindex);
                    item.SetValue(Panel.ZIndexProperty, sourceZindex);
                }
                else
                {
                    item.SetValue(Panel.ZIndexProperty, newSourceZindex);
                }
            }
            return item;
        }

        /// <summary>
        /// Adds or refreshes one product row under locker, matching rows by product name. A new
        /// name gets a row in the panel for its association, at its sorted position. An existing
        /// row only gets its version updated, plus its end date for trials. A name stays in one
        /// panel only: adding it to one removes it and its map entry from the other. Associations
        /// other than PURCHASED and TRIAL add no row, although SetPendingUpdate still runs.
        /// </summary>
        public void Add(Info itemInfo)
        {
            lock (locker)
            {
                DashboardItem item = null;

                // A row in Error status never offers its workspace, whatever hasWorkspace says.
                var itemHasWorkSpace = itemInfo.status != Status.Error && itemInfo.hasWorkspace;
                Log4NetHelper.LogInstance.InfoFormat("Adding Dashboard item, {0}:{1}:{2}:{3}", itemInfo.name, itemHasWorkSpace, itemInfo.status, itemInfo.ActiveVersionNumber);

                // tagData must be an Item whose last version has at least one build. Last and
                // First throw on an empty sequence, and that exception leaves Add after
                // SetPendingUpdate has already run.
                var versions = ((Item)itemInfo.tagData).Versions;

                ViewModel.SetPendingUpdate(itemInfo.name,itemInfo, versions);

                // The label comes from the last version's first build and the type from its last
                // build; with a single build both come from the same build.
                var buildLabel = versions.Last().Builds.First();
                var buildType = versions.Last().Builds.Last();
                var pVersion = versions.Last().MinorVersion;

                // Add subscriptions
                if (itemInfo.association == AssociationType.PURCHASED)
                {
                    var items = StrategyList.Children.Cast<DashboardItem>()
                                            .Where(searchItem => searchItem.ProductName.Equals(itemInfo.name)).ToList();

                    if (!items.Any())
                    {
                        StrategyListNoRecords.Visibility = Visibility.Collapsed;

                        // Purchased rows get DateTime.MaxValue as their trial end date.
                        item = new DashboardItem(new StrategyDashboardItemContext
                                                (buildLabel,buildType, AssociationType.PURCHASED, DateTime.MaxValue, itemHasWorkSpace, pVersion, false));
                        
                        item.ProductName = itemInfo.name;
                        
                        item.ProductTooltip = itemInfo.name;
                        item.SeoFriendlyProductName = AgentUI.GetSeoFriendlyName(itemInfo.name);
                        item.ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber);

                        item.Tag = itemInfo.tagData;

                        // The map is checked first because SortedList.Add throws on a duplicate
                        // key. An entry that is already there is kept as it is.
                        var index = infos.IndexOfKey(itemInfo.name);
                        if (index < 0)
                        {
                            infos.Add(itemInfo.name, itemInfo);
                        }

                        // Sort Product item
                        index = infos.IndexOfKey(itemInfo.name);

                        // An index below the map's last slot means the name sorts among the
                        // existing rows, so the row is inserted there; the last slot means it is
                        // appended. Example: existing B and D with new C give [B, C, D], index 1
                        // of 3, so C is inserted at 1. New E gives [B, D, E], index 2 of 3, so E
                        // is appended.
                        if (index < infos.Count - 1 && index >= 0)
                        {
                            item = ArrangeZIndex(index, item, false);
                            StrategyList.Children.Insert(index, item);
                        }
                        else
                        {
                            item = ArrangeZIndex(index, item, true);
                            StrategyList.Children.Add(item);
                        }
                        item.OnItemClicked += item_OnItemClicked;
                        Log4NetHelper.LogInstance.InfoFormat("Dashboard subscription item, {0}", item.Name);
                    }
                    else
                    {
                        // An existing row only gets its version refreshed; its context, tag and
                        // position stay unchanged.
                        item = items.FirstOrDefault();
                        if (item != null)
                        {
                            item.ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber);
                        }
                    }

                    //Remove product in trial if subscription item is exist
                    var trialItem = StrategyTrialList.Children.Cast<DashboardItem>()
                        .Where(searchItem => searchItem.ProductName.Equals(itemInfo.name)).FirstOrDefault();

                    if (trialItem != null)
                    {
                        StrategyTrialList.Children.Remove(trialItem);
                        infot.Remove(itemInfo.name);
                    }
                    // These settings apply to new and existing rows alike. targetForWorkspace must
                    // be a Strategy or null, because the cast throws otherwise. SetVisible gets -1
                    // for days, since purchased rows carry no trial end.
                    item.ProductLaunchViewModel.Tag = (Strategy)itemInfo.targetForWorkspace;
                    item.ProductLaunchViewModel.ViewWorkspaceEnable = itemHasWorkSpace;
                    item.SetVisible(item.Context.Association, itemInfo.status, -1, "");
                    item.ProductLaunchViewModel.UpdateOpacity();
                    item.DisplayRemoveProduct = true;
                }
                // Add Trials
                else if (itemInfo.association == AssociationType.TRIAL)
                {
                    var items = StrategyTrialList.Children.Cast<DashboardItem>()
                                            .Where(searchItem => searchItem.ProductName.Equals(itemInfo.name)).ToList();

                    if (!items.Any())
                    {
                        StrategyTrialListNoRecords.Visibility = Visibility.Collapsed;
                        // Trial rows carry the end date from itemInfo, which feeds the
                        // remaining-days count below.
                        item = new DashboardItem(new StrategyDashboardItemContext
                                                (buildLabel, buildType, AssociationType.TRIAL, itemInfo.trialFinalization, itemHasWorkSpace, pVersion, false));
                        
                        item.ProductName = itemInfo.name;
                        
                        item.ProductTooltip = itemInfo.name;
                        item.SeoFriendlyProductName = AgentUI.GetSeoFriendlyName(itemInfo.name);
                        item.ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber);

                        item.Tag = itemInfo.tagData;

                        // Same duplicate guard and sorted placement as for purchased rows, but
                        // trial rows get no z-index ordering.
                        var index = infot.IndexOfKey(itemInfo.name);
                        if (index < 0)
                        {
                            infot.Add(itemInfo.name, itemInfo);
                        }

                        // Sort Product item
                        index = infot.IndexOfKey(itemInfo.name);

                        if (index < (infot.Count - 1) && (index >= 0))
                        {
                            StrategyTrialList.Children.Insert(index, item);
                        }
                        else
                        {
                            StrategyTrialList.Children.Add(item);
                        }
                        item.OnItemClicked += item_OnItemClicked;
                        Log4NetHelper.LogInstance.InfoFormat("Dashboard trial item, {0}", item.Name);
                    }
                    else
                    {
                        item = items.FirstOrDefault();

                        if (item != null)
                        {
                            item.ProductVersion = GeneralUtils.GetVersionNumber(itemInfo.ActiveVersionNumber);
                            var context = item.Context;
                            // An existing trial row takes the new end date and is redrawn from its
                            // updated context, so a changed end date shows new remaining days.
                            context.TrialFinalization = itemInfo.trialFinalization;
                            item.UpdateUi(context);
                        }
                    }

                    var subItem = StrategyList.Children.Cast<DashboardItem>()
                        .Where(searchItem => searchItem.ProductName.Equals(itemInfo.name)).FirstOrDefault();

                    if (subItem != null)
                    {
                        StrategyList.Children.Remove(subItem);
                        infos.Remove(itemInfo.name);
                    }
                    item.ProductLaunchViewModel.Tag = (Strategy)itemInfo.targetForWorkspace;
                    item.ProductLaunchViewModel.ViewWorkspaceEnable = itemHasWorkSpace;
                    // 2020-05-22 - showing remaining days above the button
                    int remainingDays = item.Context.TrialFinalization.Date.Subtract(DateTime.Now.Date).Days;
                    item.SetVisible(item.Context.Association, itemInfo.status, remainingDays, "");
                    item.ProductLaunchViewModel.UpdateOpacity();

                    // Trial rows never offer removal; purchased rows always do.
                    item.DisplayRemoveProduct = false;
                }
            }
        }

        /// <summary>
        /// The handle stays zero until the window's native source exists. In that case showPending
        /// leaves the bring-to-front step to Window_Loaded. Show(false) only hides the window and
        /// keeps it.
        /// </summary>
        public void Show(bool show)
        {
            if (show)
            {
                base.Show();

                WindowInteropHelper h = new WindowInteropHelper(this);

                if (h.Handle != IntPtr.Zero)
                {
                    this.BringWindowToForeground();
                }
                else
                {
                    showPending = true;
                }
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Removes every row with this product name from both lists, with its entry in the sorted
        /// name maps. Any exception is logged and swallowed.
        /// </summary>
        public void Remove(string itemName)
        {
            try
            {
                if (StrategyList.Children.Count > 0)
                {
                    var itemList = StrategyList.Children.Cast<DashboardItem>()
                                                .Where(searchItem => searchItem.ProductName.Equals(itemName)).ToList();

                    if (itemList.Any())
                    {
                        itemList.OfType<DashboardItem>().ToList()
                               .ForEach(item =>
                               {
                                   // The lock is taken once per row, so another locked call can
                                   // run between two removals. Each row is detached from
                                   // item_OnItemClicked once it has left the panel, so it sends no
                                   // more clicks here.
                                   lock (locker)
                                   {
                                       infos.Remove(item.ProductName);
                                       StrategyList.Children.Remove(item);
                                   }
                                   item.OnItemClicked -= item_OnItemClicked;
                               }
                               );
                    }
                }

                if (StrategyTrialList.Children.Count > 0)
                {
                    var itemList = StrategyTrialList.Children.Cast<DashboardItem>()
                                                .Where(searchItem => searchItem.ProductName.Equals(itemName)).ToList();

                    if (itemList.Any())
                    {
                        itemList.OfType<DashboardItem>().ToList()
                               .ForEach(item =>
                               {
                                   lock (locker)
                                   {
                                       infot.Remove(item.ProductName);
                                       StrategyTrialList.Children.Remove(item);
                                   }
                                   item.OnItemClicked -= item_OnItemClicked;
                               }
                               );
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetHelper.LogInstance.Error("Unable to remove sub/trials from list", e);
            }
        }
        
        /// <summary>
        /// Empties both maps and both panels under locker and shows both no-records placeholders
        /// again. The store links follow the same partner rule as in the constructor.
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                infot.Clear();
                StrategyTrialList.Children.Clear();
                StrategyTrialListNoRecords.Visibility = Visibility.Visible;

                // Product items
                infos.Clear();
                StrategyList.Children.Clear();
                StrategyListNoRecords.Visibility = Visibility.Visible;

                switch (GeneralUtils.PartnerInstalled)
                {
                    case GeneralUtils.Partner.IXVIREL:
                    case GeneralUtils.Partner.TALDENIX:
                    case GeneralUtils.Partner.APEX:
                    case GeneralUtils.Partner.GALAXY:
                        visitAppStore.Visibility = Visibility.Collapsed;
                        visitAppStoreLink.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        visitAppStore.Visibility = Visibility.Visible;
                        visitAppStoreLink.Visibility = Visibility.Visible;
                        break;
                }
            }
        }
        /// <summary>
        /// Raises the window to topmost and lowers it again, through both WPF's Topmost and
        /// SetWindowPos with HWND_TOPMOST and then HWND_NOTOPMOST, so it ends above other normal
        /// windows without staying pinned. A minimized window is restored, and Activate asks for
        /// focus.
        /// </summary>
        protected void BringWindowToForeground()
        {
            WindowInteropHelper h = new WindowInteropHelper(this);

            System.IntPtr hWnd = h.Handle;
            // Win32 treats -1 and -2 as the topmost and non-topmost placement values, not as real
            // window handles.
            System.IntPtr hWndTopmost = new IntPtr(HWND_TOPMOST);
            System.IntPtr hWndNoTopmost = new IntPtr(HWND_NOTOPMOST);
            this.Topmost = true;
            BringWindowToTop(hWnd);
            SetWindowPos(hWnd, hWndTopmost, 0, 0, 0, 0, flags);
            SetWindowPos(hWnd, hWndNoTopmost, 0, 0, 0, 0, flags);
            this.Topmost = false;
            BringWindowToTop(hWnd);
            if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, SW_RESTORE);
            }

            this.Activate();
        }

        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        private const uint SWP_NOSIZE = 0x1;
        private const uint SWP_NOMOVE = 0x2;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const int HWND_TOPMOST = -1;
        private const int HWND_NOTOPMOST = -2;
        private const int ITEM_NAME_MAX_LENGHT = 32;

        /// <summary>
        /// Keeps size and position, so SetWindowPos changes only the z-order and its zero
        /// coordinates are ignored.
        /// </summary>
        const uint flags = SWP_NOSIZE | SWP_NOMOVE;

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,int X, int Y, int cx, int cy, uint uFlags);
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        static extern Int32 BringWindowToTop(IntPtr hwnd);

        /// <summary>
        /// True while the dashboard view model counts at least one pending update.
        /// </summary>
        public bool HasValues
        {
            get
            {
                return ViewModel.PendingUpdateCount > 0;
            }
        }

        private void TAppStoreClick(object sender, RoutedEventArgs e)
        {
            AgentUI.ShowTAppStore();
        }

        /// <summary>
        /// Showing always makes the overlay visible. Hiding collapses it only when every dialog and
        /// subview listed below is exactly Hidden; a Collapsed one counts as showing and keeps the
        /// overlay up.
        /// </summary>
        public void ShowOrHideSubView(bool show)
        {
            if (show)
            {
                this.PopupContainer.Visibility = Visibility.Visible;
            }
            // hide only if nothing is showing
            else if ((connectionIssue.Visibility.Equals(Visibility.Hidden) &&
                                        (trialExpirationDialog.Visibility.Equals(Visibility.Hidden) ) &&
                                        (workingOfflineDialog.Visibility.Equals(Visibility.Hidden)) &&
                                        (upgradingDialog.Visibility.Equals(Visibility.Hidden)) &&
                                        (connectingDialog.Visibility.Equals(Visibility.Hidden)) &&
                                        (DashboardNoProductsSubview.Visibility.Equals(Visibility.Hidden)) &&
                                        (DashboardTAppsSubview.Visibility.Equals(Visibility.Hidden)) &&
                                        (downloadDialog.Visibility.Equals(Visibility.Hidden)) &&
                                        (DashboardUpdatesSubview.Visibility.Equals(Visibility.Hidden))))
            {
                this.PopupContainer.Visibility = Visibility.Collapsed;   
            }
        }

        /// <summary>
        /// Scrolling closes the options popup and forgets its product, because the popup's margin
        /// was fixed at the old launch point.
        /// </summary>
        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            OnDashboardClicked();
        }


        private void Dashboard_OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TrialSubscritionHolder_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            OnDashboardClicked();
        }

        /// <summary>
        /// Both menu actions pass the popup's current product to the static manager's handler.
        /// After OnDashboardClicked, Tag is null, and null is what they pass.
        /// </summary>
        private void OnMoreInfoClick(object sender, RoutedEventArgs e)
        {
            if (DashboardEventManager.OnMoreInfoClick != null)
            {
                DashboardEventManager.OnMoreInfoClick(SubscriptionPopup.Tag);
            }
        }

        private void OnRemoveProductClick(object sender, RoutedEventArgs e)
        {
            if (DashboardEventManager.OnRemoveProductClick != null)
            {
                DashboardEventManager.OnRemoveProductClick(SubscriptionPopup.Tag);
            }
        }

        #region mouse events for WPF window movement
        /// <summary>
        /// DragMove throws InvalidOperationException unless the left mouse button is down, for
        /// example on a right-click; that case is ignored.
        /// </summary>
        private void Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (InvalidOperationException) { }
        }

        private void Title_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void Title_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        #endregion

        #region Button Events
        /// <summary>
        /// Window_Closing cancels the close, so this button only hides the window.
        /// </summary>
        private void CloseAppButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
