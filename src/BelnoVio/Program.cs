/*
 * Connects the dashboard window to the subscription store and the trading platform, then loads the
 * subscriptions once. Start attaches every handler before the first Refresh. Each Refresh turns
 * every store Item into an Info through the two ToInfo overloads and marks one window row by
 * status. The update buttons send Strategy lists either through the same conversion or into the
 * store, and the store path is followed by another Refresh. The only mutable state is
 * disableDailyDisplay, which the window writes and the update list reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelnoVio.Interactions;
using BelnoVio.Model;
using BelnoVio.Utils;
using QuadaRoAgentCommon.commonutils.subscriptions;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using QuadaRoAgentServer.subscriptions;
using QuadaRoNetworkLibrary.EasyLanguage;

namespace BelnoVio
{
    /// <summary>
    /// Starts the dashboard: AgentUI drives the window, its events and the dashboard selections go
    /// to the web pages, the subscription store and the trading platform, and every refresh hands
    /// the store's items to the window.
    /// </summary>
    public class Program
    {
        private const string ConnectionProblem = "Connection Problem";

        private readonly AgentUI agentUI = new AgentUI();
        /// <summary>
        /// Holds the last value the window reported through OnUpdateDailyLogicDisplay and is passed
        /// back unchanged each time the version update list opens; it is true until the window
        /// first reports.
        /// </summary>
        private bool disableDailyDisplay = true;

        [STAThread]
        public static void Main()
        {
            var application = new Application();
            new Program().Start();
            application.Run();
        }

        private void Start()
        {
            // The status window is initialised before any handler is attached or any dialog is
            // shown.
            agentUI.InitStatusWindow();
            agentUI.OnRefreshSubscriptions += Refresh;
            agentUI.OnItemClicked += tag => Interop.Launch(tag, null);
            agentUI.OnLaunchTradingApp += Interop.Launch;
            // The tag must be a List<Strategy>. Each entry becomes a PendingUpdate row whose
            // tagData is the strategy itself, so hasWorkspace is true for it.
            agentUI.OnUpdateButtonClicked += tag => agentUI.DisplayDashboardVersionUpdateUi(
                ((List<Strategy>)tag).Select(strategy => ToInfo(strategy, Status.PendingUpdate, strategy)).ToList(), disableDailyDisplay);
            agentUI.OnUpdateVersionsButtonClicked += tag =>
            {
                ItemSingleton.Instance.UpdateVersions((List<Strategy>)tag);
                // Re-reads the store so the rows show the versions that the update just switched.
                Refresh();
            };
            agentUI.OnUpdateDailyLogicDisplay += display => disableDailyDisplay = display;

            // These handlers expect a Strategy tag, because FriendlyName casts it;
            // OnVersionRequiredClick ignores its tag.
            DashboardEventManager.OnMoreInfoClick += tag => AgentUI.ShowProductPage(FriendlyName(tag));
            DashboardEventManager.OnSubscribeClick += tag => AgentUI.ShowSubscriptionPage(FriendlyName(tag));
            DashboardEventManager.OnRemoveProductClick += tag => AgentUI.ShowUnsubscriptionPage(FriendlyName(tag));
            DashboardEventManager.OnVersionRequiredClick += tag => AgentUI.ShowNewVersionPage();
            DashboardEventManager.OnViewWorkspaceClick += OpenWorkspace;

            // The connecting dialog stays up until Refresh hides it, on either success or failure.
            agentUI.ShowConnectingDialog(true);
            agentUI.ShowDashboard();
            Refresh();
        }

        /// <summary>
        /// A product with trading apps lets the user choose the app to launch; any other opens its
        /// workspace.
        /// </summary>
        private void OpenWorkspace(object tag)
        {
            var product = tag as Strategy;
            // The as cast lets a non-Strategy tag fall through to a plain workspace launch with no
            // app name.
            if (product != null && product.Components.Any(VersionUtils.IsTradingApp))
            {
                agentUI.DisplayDashboardTradingAppUi(product);
            }
            else
            {
                Interop.Launch(tag, null);
            }
        }

        private static string FriendlyName(object strategy)
        {
            return AgentUI.GetSeoFriendlyName(((Strategy)strategy).ItemName);
        }

        /// <summary>
        /// Asks the store for the user's items and shows each by its status, or the welcome view
        /// when there are none; a store failure ends as a connection alert.
        /// </summary>
        private void Refresh()
        {
            agentUI.StatusBarUpdate(AgentUI.StatusBarInfoType.Processing, new AgentUI.StatusBarInfo { message = "Checking subscriptions" });
            try
            {
                List<Item> items = ItemSingleton.Instance.GetItems();
                // Select binds to the ToInfo(Item) overload, the only one taking a single
                // argument. An item with no versions makes ToInfo throw; the catch then reports a
                // connection alert, and rows already marked stay.
                foreach (Info info in items.Select(ToInfo))
                {
                    // Every status other than Expiring and Expired is marked active.
                    switch (info.status)
                    {
                        case Status.Expiring:
                            agentUI.MarkItemAsExpiring(info);
                            break;
                        case Status.Expired:
                            agentUI.MarkItemAsExpired(info);
                            break;
                        default:
                            agentUI.MarkItemAsActive(info);
                            break;
                    }
                }
                agentUI.ShowConnectingDialog(false);
                if (items.Count == 0)
                {
                    // This runs after any rows are marked, so an empty store shows the
                    // no-subscriptions dialog and then a status of 0 subscriptions.
                    agentUI.ShowDialog(AgentUI.STR_NoSubscriptionsFound, null, null);
                }
                agentUI.StatusBarUpdate(AgentUI.StatusBarInfoType.Info, new AgentUI.StatusBarInfo { message = String.Format("{0} subscriptions", items.Count) });
            }
            catch (Exception e)
            {
                agentUI.ShowConnectingDialog(false);
                agentUI.StatusBarUpdate(AgentUI.StatusBarInfoType.Alert, new AgentUI.StatusBarInfo
                {
                    hint = ConnectionProblem,
                    message = ConnectionProblem,
                    details = "The subscriptions could not be loaded.",
                    error = e.ToString()
                });
            }
        }

        /// <summary>
        /// An item runs its newest installed version; a newer one not yet installed is a pending
        /// update. A running purchase with an end date is expiring, or expired once it has passed.
        /// </summary>
        private static Info ToInfo(Item item)
        {
            // Example: versions [1.0 Running, 2.0 DO_NOT_USE] give newest 2.0 and running 1.0. The
            // row carries 2.0's name, ID, dates and build, 1.0's status and number, and
            // IsPendingUpdate true. When every version is DO_NOT_USE, running falls back to
            // newest.
            Strategy newest = item.Versions.Last();
            Strategy running = item.Versions.LastOrDefault(version => version.StatusValue != VersionStatus.DO_NOT_USE) ?? newest;

            Info info = ToInfo(newest, GeneralUtils.GetStatusfromVersionStatus(running.StatusValue), item);
            info.ActiveVersionNumber = running.Number;
            info.IsPendingUpdate = newest.StatusValue == VersionStatus.DO_NOT_USE;
            // DateTime.MinValue means no end date. Only the newest version's expiration counts,
            // compared with local time: an Active row dated yesterday becomes Expired, and one
            // dated tomorrow becomes Expiring. hasWorkspace was already set from Active, so it
            // stays true.
            if (info.status == Status.Active && newest.Expiration != DateTime.MinValue)
            {
                info.status = newest.Expiration < DateTime.Now ? Status.Expired : Status.Expiring;
            }
            return info;
        }

        /// <summary>
        /// hasWorkspace is decided from the status passed in here. MinBuild is the first build, or
        /// null when the version lists none.
        /// </summary>
        private static Info ToInfo(Strategy version, Status status, object tagData)
        {
            return new Info
            {
                name = version.ItemName,
                status = status,
                association = version.Association,
                tagData = tagData,
                targetForWorkspace = version,
                hasWorkspace = status == Status.Active || status == Status.PendingUpdate,
                trialFinalization = version.TrialFinalization,
                expiration = version.Expiration,
                ActiveVersionNumber = version.Number,
                ID = version.StrategyID,
                MinBuild = version.Builds.FirstOrDefault()
            };
        }
    }
}
