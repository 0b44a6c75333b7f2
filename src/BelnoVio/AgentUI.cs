/*
 * Wraps one shared dashboard window and drives it for the agent. Callers push subscription items,
 * status-bar messages and dialog requests in. Once InitStatusWindow has wired them, the
 * dashboard's own events are raised again as this class's events. All instances share the static
 * dashboard, so every call here acts on the same window. Status updates go through
 * StatusBarUpdate, which stores the message for the details link and may open the matching status
 * dialog. Item updates go through the Mark methods into DownloadCheck, which manages a lazily
 * created download popup, and static helpers open web pages built from configured base URIs.
 */
using System;
using System.Collections.Generic;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Interactions;
using BelnoVio.Properties;
using AppStore.Dashboard;
using System.Windows.Media.Animation;
using System.Windows;
using AppStore.Dashboard.Controls;
using System.Diagnostics;
using System.Timers;
using com.quadaro.commons;

namespace BelnoVio
{
    public class AgentUI
    {
        /// <summary>
        /// ShowDialog compares against this with ordinal string equality, and only this caption
        /// makes that method do anything.
        /// </summary>
        public const String STR_NoSubscriptionsFound = "No subscriptions found"; 
		
        /// <summary>
        /// Static, so it is created once for the process and shared by every AgentUI; handler
        /// wiring from InitStatusWindow accumulates on this one object.
        /// </summary>
        private static readonly global::AppStore.Dashboard.Dashboard dashboard = new global::AppStore.Dashboard.Dashboard();
        /// <summary>
        /// DownloadCheck creates this when downloads are pending, and this class never sets it back
        /// to null; Reset, ShowWorkOfflineDialog and DownloadCheck only hide it.
        /// </summary>
        public PopupWindow downloadWindow = null;
        /// <summary>
        /// Each flag marks a requested or running status-bar animation. The Completed handlers read
        /// them so that one animation waits for the other to finish before it begins.
        /// </summary>
        protected Boolean storyboardShowRunning = false;
        protected Boolean storyboardHideRunning = false;
        /// <summary>
        /// Looked up from the dashboard's resources on first use in ShowStatusBar and then kept, so
        /// each Completed handler is attached only once.
        /// </summary>
        Storyboard statusBarOnShowStoryboard = null;
        Storyboard statusBarOnHideStoryboard = null;

        public delegate void ItemClicked(object tag);
        public event ItemClicked OnItemClicked;

        public delegate void RefreshSubscriptions();
        public event RefreshSubscriptions OnRefreshSubscriptions;

        /// <summary>
        /// A dashboard refresh request sets this, and the next Alert in StatusBarUpdate clears it,
        /// so a refresh the user asked for opens the status dialog at most once.
        /// </summary>
        public Boolean PromptUserWithStatusDialog { get; set; }

        private static string _UserScreenName;
        private static int _UserGroupId;

        public void setUserScreenName(string screenName)
        {
            _UserScreenName = screenName;
        }
        public void setUserGroupId(int groupId)
        {
            _UserGroupId = groupId;
        }

        /// <summary>
        /// Subscribes this instance to the shared dashboard's events, and each handler below raises
        /// the matching public event only when it has subscribers. Every call adds another set of
        /// handlers, so calling it twice, or from two instances, makes each forwarded event fire
        /// more than once.
        /// </summary>
        public void InitStatusWindow()
        {
            dashboard.OnRefreshSubscriptions += dashboard_OnRefreshSubscriptions;
            dashboard.statusBar.OnClickDetails += statusBar_OnClickDetails;

            dashboard.OnItemClicked += dashboard_OnItemClicked;

            dashboard.UpdateButtonClicked += dashboard_UpdateButtonClicked;
            dashboard.UpdateVersionsButtonClicked += dashboard_UpdateVersionsButtonClicked;
            dashboard.DailyLogicDisplayChecked += dashboardDailyLogicDisplayClicked;

            dashboard.OnLaunchTradingApp += dashboard_OnLaunchTradingApp;
        }

        /// <summary>
        /// Passes the product and app name on unchanged; the null check skips the call when nobody
        /// has subscribed.
        /// </summary>
        void dashboard_OnLaunchTradingApp(Strategy product, String tAppName)
        {
            if (OnLaunchTradingApp != null)
                OnLaunchTradingApp(product, tAppName);
        }

        void dashboard_UpdateButtonClicked(object tag)
        {
            if (OnUpdateButtonClicked != null)
                OnUpdateButtonClicked(tag);
        }

        void dashboardDailyLogicDisplayClicked(bool display)
        {
            if(OnUpdateDailyLogicDisplay != null)
                OnUpdateDailyLogicDisplay(display);
        }

        void dashboard_UpdateVersionsButtonClicked(object tag)
        {
            if (OnUpdateVersionsButtonClicked != null)
                OnUpdateVersionsButtonClicked(tag);
        }

        void dashboard_OnItemClicked(object tag)
        {
            if (OnItemClicked != null)
                OnItemClicked(tag);
        }

        /// <summary>
        /// Hands display and message to TriggerConnectingIssueDialog through the dashboard's
        /// IUIDialogSubView interface.
        /// </summary>
        public void DisplayConnectionIssueDialog(bool display, string message)
        {
            var dlg = dashboard as Interactions.IUIDialogSubView;

            if(display)
                dlg.TriggerConnectingIssueDialog(true, message);
            else   
                dlg.TriggerConnectingIssueDialog(false, message);
        }

        /// <summary>
        /// Returns at once while the dialog interface reports no values. Otherwise it brings up the
        /// dashboard and its sub-view before triggering the versions view.
        /// </summary>
        public void DisplayVersionsDialog()
        {
            var dlg = dashboard as Interactions.IUIDialogSubView;

            if (!dlg.HasValues)
                return;

            dashboard.Show(true);
            dashboard.ShowOrHideSubView(true);
            dlg.TriggerUpdateVersionsView();
        }

        /// <summary>
        /// Loads the pending version items and the daily-display switch into the updates view model
        /// before making the view visible. It then starts the dashboard's subscription check, and
        /// that call is not awaited here.
        /// </summary>
        public void DisplayDashboardVersionUpdateUi(List<Info> items, bool disableDailyDisplay)
        {
            dashboard.ShowOrHideSubView(true);
            dashboard.DashboardUpdatesSubview.ViewModel.InitPendingVersions(items);
            dashboard.DashboardUpdatesSubview.ViewModel.DisableDailyDisplay = disableDailyDisplay;
            dashboard.DashboardUpdatesSubview.Visibility = Visibility.Visible;
            dashboard.DashboardUpdatesSubview.Show(true);
            dashboard.CheckForSubscriptionsAsync();
        }

        /// <summary>
        /// Fills the trading-app view for the given product, then shows it over the raised
        /// sub-view.
        /// </summary>
        public void DisplayDashboardTradingAppUi(Strategy product)
        {
            dashboard.ShowOrHideSubView(true);
            dashboard.DashboardTAppsSubview.ViewModel.SetTradingApps(product);
            dashboard.DashboardTAppsSubview.Show(true);
        }

        /// <summary>
        /// Exposes the shared dashboard through its IUIDialog interface, so callers can reach the
        /// dashboard without this wrapper.
        /// </summary>
        public Interactions.IUIDialog DashboardDialog
        {
            get { return dashboard; }
        }

        /// <summary>
        /// Runs when the status bar's details link is clicked. In this class only StatusBarUpdate
        /// makes that link visible, and StatusBarUpdate always stores a StatusBarInfo in the link's
        /// Tag.
        /// </summary>
        void statusBar_OnClickDetails()
        {
           // This is an unboxing cast, so Tag must hold a StatusBarInfo; a null or any other type
           // throws here.
           var barInfo = (StatusBarInfo)dashboard.statusBar.statusBarLink.Tag;
           ShowStatusDialog(barInfo);
        }

        /// <summary>
        /// Closes any open dialog first, then picks the panel by exact, case-sensitive hint text.
        /// </summary>
        void ShowStatusDialog(StatusBarInfo barInfo)
        {
            HideDialogs();

            switch (barInfo.hint)
            {
                // These three hints fill the connection-issue panel: hint becomes the caption,
                // details the body and error the technical text. For example, hint "Download
                // Error" shows that caption with the error text in techEdit.
                case "Authentication Error":
                case "Download Error":
                case "Connection Problem":
                    {
                        dashboard.ShowOrHideSubView(true);
                        dashboard.connectionIssue.caption.Text = barInfo.hint;
                        dashboard.connectionIssue.Visibility = Visibility.Visible;
                        dashboard.connectionIssue.details.Text = barInfo.details;
                        dashboard.connectionIssue.techEdit.Text = barInfo.error;
                    }
                    break;

                // For "Working Offline", and for any hint not listed, the only effect is the
                // earlier HideDialogs call.
                case "Working Offline":
                    break;
            }
        }

        /// <summary>
        /// Sets the one-time prompt before forwarding, so the next Alert that arrives opens its
        /// dialog.
        /// </summary>
        void dashboard_OnRefreshSubscriptions()
        {
            PromptUserWithStatusDialog = true;
            if (OnRefreshSubscriptions != null) 
                OnRefreshSubscriptions();
        }

        //
        // status bar
        //

        public void statusBarOnShowStoryboard_Completed(object sender, EventArgs e)
        {
            // Clears the show flag first, so a hide requested during the show begins now that the
            // show has finished.
            storyboardShowRunning = false;
            if (storyboardHideRunning == true && statusBarOnHideStoryboard != null)
            {
                statusBarOnHideStoryboard.Begin();
            }
        }

        public void statusBarOnHideStoryboard_Completed(object sender, EventArgs e)
        {
            // Clears the hide flag first, so a show requested during the hide begins now that the
            // hide has finished.
            storyboardHideRunning = false;
            if (storyboardShowRunning == true && statusBarOnShowStoryboard != null)
            {
                statusBarOnShowStoryboard.Begin();
            }
        }

        /// <summary>
        /// Starts the show or hide animation, or defers it until the other one completes. Trace: a
        /// show on a Hidden bar sets the show flag and begins. A hide arriving mid-show only sets
        /// the hide flag. When the show completes, its handler clears its own flag and begins the
        /// hide.
        /// </summary>
        public void ShowStatusBar(Boolean show)
        {
            if (dashboard != null)
            {
                if (show == true)
                {
                    if (statusBarOnShowStoryboard == null)
                    {
                        statusBarOnShowStoryboard = (Storyboard)dashboard.FindResource("OnShowStatusBar");
                        statusBarOnShowStoryboard.Completed += new EventHandler(statusBarOnShowStoryboard_Completed);
                    }
                    // A show is requested only when the bar is Hidden. A Visible or Collapsed bar
                    // is left as it is, and the show flag is not set.
                    if (dashboard.statusBar.Visibility == Visibility.Hidden)
                    {
                        storyboardShowRunning = true;
                        if (storyboardHideRunning == false && statusBarOnShowStoryboard != null)
                        {
                            statusBarOnShowStoryboard.Begin();
                        }
                    }

                }
                else
                {
                    if (statusBarOnHideStoryboard == null)
                    {
                        statusBarOnHideStoryboard = (Storyboard)dashboard.FindResource("OnHideStatusBar");
                        statusBarOnHideStoryboard.Completed += new EventHandler(statusBarOnHideStoryboard_Completed);
                    }
                    // Unlike a show, a hide is always requested, whatever the bar's current
                    // visibility.
                    storyboardHideRunning = true;
                    if (storyboardShowRunning == false && statusBarOnHideStoryboard != null)
                    {
                        statusBarOnHideStoryboard.Begin();
                    }

                }
            }

        }

        /// <summary>
        /// WorkingOffline has no case in StatusBarUpdate, so it displays the plain message just as
        /// Info does.
        /// </summary>
        public enum StatusBarInfoType
        {
            Info = 0,
            Processing = 1,
            Alert = 2,
            WorkingOffline = 3
        }

        /// <summary>
        /// StatusBarUpdate boxes this into the status link's Tag, and the link's click handler
        /// unboxes it again. Its hint chooses the panel in ShowStatusDialog.
        /// </summary>
        public struct StatusBarInfo
        {
            public String hint;
            public String message;
            public String details;
            public String error;
        }

        /// <summary>
        /// Resets the bar to the plain message with every indicator hidden, then turns on only the
        /// indicators this type needs.
        /// </summary>
        public void StatusBarUpdate(StatusBarInfoType type, StatusBarInfo barInfo)
        {
            if (dashboard != null)
            {
                dashboard.statusBar.statusBarText.Content = barInfo.message;
                dashboard.statusBar.statusBarText.Visibility = Visibility.Visible;
                dashboard.statusBar.statusBarSync.Visibility = Visibility.Hidden;
                dashboard.statusBar.statusBarAlert.Visibility = Visibility.Hidden;
                dashboard.statusBar.statusBarLink.Visibility = Visibility.Hidden;

                switch (type)
                {
                    // Processing adds only the sync indicator; the details link stays hidden.
                    case StatusBarInfoType.Processing:
                        {
                            dashboard.statusBar.statusBarSync.Visibility = Visibility.Visible;
                        }
                        break;

                    // Alert shows the alert icon and the details link. If a refresh set the
                    // prompt, it clears the flag before opening the status dialog, so later alerts
                    // appear in the bar only.
                    case StatusBarInfoType.Alert:
                        {
                            dashboard.statusBar.statusBarAlert.Visibility = Visibility.Visible;
                            dashboard.statusBar.statusBarLink.Visibility = Visibility.Visible;

                            if (PromptUserWithStatusDialog)
                            {
                                PromptUserWithStatusDialog = false;
                                ShowStatusDialog(barInfo);
                            }
                        }
                        break;

                    case StatusBarInfoType.Info:
                        break;
                }

                // Stored for every type, so the details link always carries the latest message,
                // even while the link is hidden.
                dashboard.statusBar.statusBarLink.Tag = barInfo;
            }

        }


        public void HideDialogs()
        {
            if (dashboard != null)
            {
                dashboard.HideDialogs();
            }
        }

        /// <summary>
        /// Only the no-subscriptions caption does anything here: it closes dialogs and shows the
        /// welcome view. Any other caption leaves the dashboard unchanged.
        /// </summary>
        public void ShowDialog(String caption, String content, String advancedContent)
        {
            if (dashboard != null && caption == STR_NoSubscriptionsFound)
            {
                HideDialogs();
                ShowWelcomeDialog(true);
            }
        }

        /// <summary>
        /// Showing raises the sub-view, shows the no-products view at height 473 and hides the
        /// update area. Hiding sets height 400 and shows the update area again, but does not lower
        /// the sub-view.
        /// </summary>
        public void ShowWelcomeDialog(Boolean show)
        {
            if (dashboard != null)
            {
                if (show == true)
                    dashboard.ShowOrHideSubView(true);

                dashboard.DashboardNoProductsSubview.Visibility = show ? Visibility.Visible : Visibility.Hidden;
                dashboard.DashboardNoProductsSubview.Height = show ? 473 : 400;
                dashboard.ViewModel.UpdateVisible = !show;
            }
        }

        /// <summary>
        /// Unlike ShowWelcomeDialog, the sub-view follows show in both directions, and
        /// UpdateVisible is always the inverse of show.
        /// </summary>
        public void ShowMigratingDialog(Boolean show)
        {
            if (dashboard != null)
            {
                dashboard.ShowOrHideSubView(show);
                dashboard.upgradingDialog.Visibility = show ? Visibility.Visible : Visibility.Hidden;
                dashboard.ViewModel.UpdateVisible = !show;
            }
        }


        /// <summary>
        /// Showing also hides the connection-issue panel so the two do not overlap. Hiding leaves
        /// that panel's visibility as it was.
        /// </summary>
        public void ShowConnectingDialog(Boolean show)
        {
            if (dashboard != null)
            {
                dashboard.ShowOrHideSubView(show);
                dashboard.connectingDialog.Visibility = show ? Visibility.Visible : Visibility.Hidden;
                dashboard.connectionIssue.Visibility = show ? Visibility.Hidden : dashboard.connectionIssue.Visibility;
                dashboard.ViewModel.UpdateVisible = !show;
            }
        }

        /// <summary>
        /// Reads the dialog's own Visibility value, so the result reflects the last value set
        /// rather than whether an ancestor is on screen.
        /// </summary>
        public Boolean IsConnectingDialogVisible()
        {
            return dashboard.connectingDialog.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Showing first closes other dialogs and hides the download popup, if one exists; hiding
        /// changes only the offline dialog.
        /// </summary>
        public void ShowWorkOfflineDialog(Boolean show)
        {
            if (dashboard != null)
            {
                if (show == true)
                {
                    HideDialogs();
                    if (downloadWindow != null)
                        downloadWindow.Hide();
                }

                Log4NetHelper.LogInstance.DebugFormat("Changing offline dialog visibility to: {0}", show);
                dashboard.workingOfflineDialog.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Returns the dashboard to its start state: items cleared, popup hidden, connecting dialog
        /// shown, no-products and connection-issue views hidden, and update area off.
        /// </summary>
        public void Reset()
        {
            dashboard.Clear();

            if (downloadWindow != null)
                downloadWindow.Hide();

            dashboard.connectingDialog.Visibility = Visibility.Visible;
            dashboard.DashboardNoProductsSubview.Visibility = Visibility.Hidden;
            dashboard.connectionIssue.Visibility = Visibility.Hidden;
            dashboard.ViewModel.UpdateVisible = false;
        }

        /// <summary>
        /// Hides or creates the download popup based on the dashboard's pending download count. At
        /// zero it hides an existing popup and raises OnDownloadsCompleted; if no popup was ever
        /// created, the event is not raised. Example: a count of 3 creates the popup once, and a
        /// later count of 0 hides it and raises the event. Because the field is never cleared,
        /// every later zero raises the event again. Any exception is logged and not rethrown.
        /// </summary>
        private void DownloadCheck(bool isfromactive)
        {
            try
            {
                if (dashboard != null)
                {
                    Int64 downloading = dashboard.DownloadCount();
                    if (downloading == 0)
                    {
                        if (downloadWindow != null)
                        {
                            downloadWindow.Hide();

                            if (OnDownloadsCompleted != null)
                                OnDownloadsCompleted();
                        }

                        // Only MarkItemAsActive passes true, so only it hides the dashboard's
                        // popup container.
                        if (isfromactive)
                            dashboard.PopupContainer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Created once and wired so a double-click brings the dashboard forward;
                        // it is not shown here.
                        if (downloadWindow == null)
                        {
                            downloadWindow = new PopupWindow();
                            downloadWindow.OnClick += downloadWindow_OnClick; 
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Log4NetHelper.LogInstance.Error("Error during download check", exc);
            }
        }

        /// <summary>
        /// Brings the dashboard up when the download popup is double-clicked.
        /// </summary>
        void downloadWindow_OnClick()
        {
            dashboard.Show(true);
        }

        public void RemoveItem(string strategyName)
        {
            if (dashboard != null)
            {
                dashboard.Remove(strategyName); 
            }
        }

        /// <summary>
        /// Each Mark method closes open dialogs, adds the item to the dashboard and rechecks
        /// downloads, logging any error without rethrowing it. Only this one passes true to
        /// DownloadCheck.
        /// </summary>
        public void MarkItemAsActive(Info itemInfo)
        {
            try
            {
                HideDialogs();
                Log4NetHelper.LogInstance.DebugFormat("Mark itemInfo; {0} as active, with status: {1}", itemInfo.name, itemInfo.status.ToString());
                dashboard.Add(itemInfo); 
                DownloadCheck(true);
            }
            catch (Exception e)
            {
                Log4NetHelper.LogInstance.Error("Error marking item as active", e);
            }
        }

        /// <summary>
        /// Same steps as MarkItemAsActive, except that the popup container is left as it is when
        /// downloads reach zero.
        /// </summary>
        public void MarkItemAsExpiring(Info itemInfo)
        {
            try
            {
                HideDialogs();
                dashboard.Add(itemInfo); 
                DownloadCheck(false);
            }
            catch (Exception e)
            {
                Log4NetHelper.LogInstance.Error("Error marking item as expiring", e);
            }
        }

        /// <summary>
        /// Identical to MarkItemAsExpiring apart from the logged message.
        /// </summary>
        public void MarkItemAsExpired(Info itemInfo)
        {
            try
            {
                HideDialogs();
                dashboard.Add(itemInfo); 
                DownloadCheck(false);
            }
            catch (Exception e)
            {
                Log4NetHelper.LogInstance.Error("Error marking item as expired", e);
            }
        }

        public delegate void WorkspaceClicked(object tag);

        public delegate void UpdateWorkspaceButtonAsync(string itemName);
        public event UpdateWorkspaceButtonAsync OnUpdateWorkspaceButton;

        /// <summary>
        /// DownloadCheck raises this when the pending count is zero and a popup exists.
        /// </summary>
        public delegate void DownloadsCompleted();
        public event DownloadsCompleted OnDownloadsCompleted;

        public void UpdateViewWorkspaceButtonAsync(DashboardItem item)
        {
            // Passes the item's product name, the name its row was added under.
            if (item != null && OnUpdateWorkspaceButton != null)
                OnUpdateWorkspaceButton(item.ProductName);
        }

        /// <summary>
        /// Shared by both update-button events; the tag arrives from the dashboard unchanged.
        /// </summary>
        public delegate void UpdateButtonClickedDelegate(object tag);
        public event UpdateButtonClickedDelegate OnUpdateButtonClicked;

        public event UpdateButtonClickedDelegate OnUpdateVersionsButtonClicked;

        public delegate void UpdateDailyLogicClickedDelegate(bool display);
        public event UpdateDailyLogicClickedDelegate OnUpdateDailyLogicDisplay;

        public delegate void LaunchTradingAppDelegate(Strategy product, String tAppName);
        public event LaunchTradingAppDelegate OnLaunchTradingApp;

        //
        // external controlled 
        //
        public static void ShowTAppStore()
        {
            ShowPage(Settings.Default.TAppStoreUri);
        }

        public static void ShowProductPage(string friendlyProductName)
        {
            // The name is appended to the base URI unchanged, with no escaping; GetSeoFriendlyName
            // can strip characters such as '/', '?' and '#' that change how a URL is parsed.
            ShowPage(Settings.Default.strategyPageUri + friendlyProductName);
        }

        public static void ShowUnsubscriptionPage(string friendlyProductName)
        {
            ShowPage(Settings.Default.unsubscribePageUri + friendlyProductName);
        }

        public static void ShowSubscriptionPage(string friendlyProductName)
        {
            ShowPage(Settings.Default.versionPageUri + friendlyProductName);
        }

        public static void ShowNewVersionPage()
        {
            ShowPage(Settings.Default.DownloadPlatformUri);
        }

        /// <summary>
        /// Hands the string straight to Process.Start, and nothing here catches a failure to start.
        /// </summary>
        public static void ShowPage(string url)
        {
            Process.Start(new ProcessStartInfo(url));
        }

        /// <summary>
        /// Removes every listed punctuation mark and space and keeps all other characters. Example:
        /// "Alpha (v2.1)" loses '.', '(', ')' and the space and becomes "Alphav21".
        /// "Trend-Follow_1" comes back unchanged because '-' and '_' are not listed. An empty name
        /// returns empty, and a null name throws on the first Replace.
        /// </summary>
        public static string GetSeoFriendlyName(string name)
        {
            string result = name;
            char[] charsToRemove = { '%', '&', '+', '^', '.', '!', '|', '?', '#', '>', '<', ':', '*', '\'', ',', '\"', '/', '\\', '(', ')', ' ' };

            foreach (char c in charsToRemove)
            {
                result = result.Replace(c.ToString(), String.Empty);
            }

            return result;
        }

        // outside launching into the dialogs
        public void HideDashboardSubViews()
        {
            dashboard.ShowOrHideSubView(false);
        }

        public void HideDashboard()
        {
            dashboard.Show(false);
        }

        public void ShowDashboard()
        {
            dashboard.Show(true);
        }

        public void ClearDownloadDialog()
        {
            dashboard.downloadDialog.Clear();
        }

        public void AddDownloadItemToDialog(Info item)
        {
            dashboard.downloadDialog.Add(item);
        }

        /// <summary>
        /// Shows the dashboard, then its sub-view, then the download dialog, in the same order the
        /// other dialog openers below use.
        /// </summary>
        public void ShowDownloadDialog()
        {
            dashboard.Show(true);
            dashboard.ShowOrHideSubView(true);
            dashboard.downloadDialog.Show(true);
        }

        /// <summary>
        /// Brings the dashboard and sub-view up and adds the item to the trial-expiration dialog;
        /// ShowTrailExpDialog is what shows that dialog.
        /// </summary>
        public void AddTrailExpDialog(Info item)
        {
            dashboard.Show(true);
            dashboard.ShowOrHideSubView(true);
            dashboard.trialExpirationDialog.Add(item);
        }

        public void ShowTrailExpDialog()
        {
            dashboard.Show(true);
            dashboard.ShowOrHideSubView(true);
            dashboard.trialExpirationDialog.Show(true);
        }


    }
}
