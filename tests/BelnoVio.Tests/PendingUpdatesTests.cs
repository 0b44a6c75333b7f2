/*
 * Follows a pending-update report from the dashboard view model into the UpdatesViewModel it was
 * built over, so every report shows up in _updates. The tests cover counting, listing, updating a
 * row in place, and the Update buttons that send lists of Strategy versions to listeners. The
 * class sits in the Platform collection because update rows read platform variables.
 */
using System.Collections.Generic;
using System.Linq;
using BelnoVio.Interactions;
using BelnoVio.ViewModels;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    [Collection("Platform")]
    public class PendingUpdatesTests
    {
        private readonly UpdatesViewModel _updates = new UpdatesViewModel();
        private readonly DashboardViewModel _dashboard;
        /// <summary>
        /// _newest shares StrategyID 7 with the running version "9" and has minor version 1, so its
        /// row is expected to be an automatic install.
        /// </summary>
        private readonly Strategy _newest = Make.Version(7, "Alpha", "10", minor: 1);
        private readonly List<Strategy> _versions;

        public PendingUpdatesTests()
        {
            _dashboard = new DashboardViewModel(_updates);
            _versions = new List<Strategy> { Make.Version(7, "Alpha", "9", VersionStatus.Running), _newest };
        }

        /// <summary>
        /// Reports Alpha with the given pending flag, status and workspace flag against the
        /// two-version list; the resulting row is expected to carry the last version in that list.
        /// </summary>
        private void Report(bool pending, Status status = Status.PendingUpdate, bool hasWorkspace = true) =>
            _dashboard.SetPendingUpdate("Alpha", new Info { IsPendingUpdate = pending, status = status, hasWorkspace = hasWorkspace }, _versions);

        /// <summary>
        /// Requires exactly one raised event whose argument is a List&lt;Strategy&gt;, and returns
        /// that list.
        /// </summary>
        private static List<Strategy> Sent(List<object> raised) => Assert.IsType<List<Strategy>>(Assert.Single(raised));

        [Fact]
        public void PendingNewestVersionIsCountedListedAndDroppedOnceNoLongerPending()
        {
            Report(pending: true);

            Assert.Equal((1, true), (_dashboard.PendingUpdateCount, _dashboard.DisplayUpdateEllipse));
            var row = Assert.Single(_updates.PendingItems);
            // The version text is "Version " followed by the newest version's Number, and Id is
            // that version's StrategyID.
            Assert.Equal(("Alpha", "Version 10", 7), (row.ProductName, row.ProductVersion, row.Id));
            Assert.Same(_newest, row.WorkspaceTag);
            Assert.True(row.IsWorkspaceEnabled);
            Assert.True(row.IsAutoInstall);
            Assert.Equal((false, true), (_updates.DisplayCheckingRecords, _updates.DisplayRecords));

            // A later non-pending Active report drops the count to 0 but keeps the row, which is
            // now marked ready.
            Report(pending: false, Status.Active);

            Assert.Equal((0, false), (_dashboard.PendingUpdateCount, _dashboard.DisplayUpdateEllipse));
            Assert.True(Assert.Single(_updates.PendingItems).IsReady);
        }

        [Fact]
        public void RepeatedPendingReportUpdatesTheSameRowInPlace()
        {
            Report(pending: true);
            // The product name is the same, so the existing row changes in place: the count stays
            // at 1 and the workspace flag follows the latest report.
            Report(pending: true, Status.PendingUpdate, hasWorkspace: false);

            Assert.Equal(1, _dashboard.PendingUpdateCount);
            var row = Assert.Single(_updates.PendingItems);
            Assert.True(row.IsPendingUpdate);
            Assert.False(row.IsWorkspaceEnabled);
        }

        [Fact]
        public void PendingProductWhoseNewestVersionIsNotMarkedPendingIsNotListed()
        {
            // Listing depends on the newest version's own status: once it is Running, the pending
            // flag in the Info is not enough.
            _newest.StatusValue = VersionStatus.Running;

            Report(pending: true);

            Assert.Equal((0, false), (_dashboard.PendingUpdateCount, _dashboard.DisplayUpdateEllipse));
            Assert.Empty(_updates.PendingItems);
        }

        [Fact]
        public void UpdateButtonSendsThePendingVersionsOnlyToAListenerAndShowsChecking()
        {
            Report(pending: true);
            // With no listener attached, the command has no visible effect, not even the checking
            // display.
            _dashboard.UpdatePendingCountCommand.Execute(null);
            Assert.False(_updates.DisplayCheckingRecords);

            var raised = new List<object>();
            _dashboard.UpdateButtonClicked += raised.Add;
            _dashboard.UpdatePendingCountCommand.Execute(null);

            Assert.Same(_newest, Assert.Single(Sent(raised)));
            Assert.True(_updates.DisplayCheckingRecords);
        }

        [Fact]
        public void UpdateOnARowSendsItsVersionAndUpdateAllSendsEveryRow()
        {
            Strategy alpha = Make.Version(1, "Alpha", "2"), beta = Make.Version(2, "Beta", "3");
            _updates.InitPendingVersions(new[] { Make.Row(alpha, Status.PendingUpdate), Make.Row(beta, Status.PendingUpdate) });
            var raised = new List<object>();
            _updates.UpdateButtonClicked += raised.Add;

            // A row's command sends a one-element list holding that row's version; Update All
            // below sends every row's version in list order.
            _updates.PendingItems.Single(r => r.Id == 2).UpdateCommand.Execute(null);
            Assert.Same(beta, Assert.Single(Sent(raised)));

            raised.Clear();
            _updates.UpdateAllCommand.Execute(null);
            Assert.Equal(new[] { alpha, beta }, Sent(raised));
        }

        [Fact]
        public void UpdatesListShowsCheckingThenItsRowsOrTheEmptyDisplay()
        {
            // The rows arrive as Beta then Alpha but are ordered by name; the list starts in the
            // checking state whatever the rows' status.
            _updates.InitPendingVersions(new[] { Make.Row(Make.Version(2, "Beta", "3"), Status.Active), Make.Row(Make.Version(1, "Alpha", "2"), Status.Active) });

            Assert.Equal((true, false, false), (_updates.DisplayCheckingRecords, _updates.DisplayRecords, _updates.DisplayNoRecords));
            Assert.Equal(new[] { "Alpha", "Beta" }, _updates.PendingItems.Select(r => r.ProductName));
            _updates.EnableCheckingDisplay(false);
            Assert.Equal((false, true, false), (_updates.DisplayCheckingRecords, _updates.DisplayRecords, _updates.DisplayNoRecords));

            // An empty init clears the rows and returns to checking; ending the check then shows
            // the no-records display.
            _updates.InitPendingVersions(new Info[0]);

            Assert.Empty(_updates.PendingItems);
            Assert.Equal((true, false, false), (_updates.DisplayCheckingRecords, _updates.DisplayRecords, _updates.DisplayNoRecords));
            _updates.EnableCheckingDisplay(false);
            Assert.Equal((false, false, true), (_updates.DisplayCheckingRecords, _updates.DisplayRecords, _updates.DisplayNoRecords));
        }

        [Fact]
        public void UpdateAllIsEnabledOnlyWhileARowIsPending()
        {
            _updates.InitPendingVersions(new[] { Make.Row(Make.Version(1, "Alpha", "2"), Status.PendingUpdate), Make.Row(Make.Version(2, "Beta", "3"), Status.Active) });
            _updates.EnableCheckingDisplay(false);
            Assert.True(_updates.IsEnabled);
            Assert.True(_updates.UpdateAllCommand.CanExecute(null));

            // Row 1 leaves the pending state and Beta was already Active, so with no pending row
            // left both IsEnabled and Update All turn off.
            _updates.NotifyStatusChange(1, false, Status.Downloading);

            Assert.False(_updates.IsEnabled);
            Assert.False(_updates.UpdateAllCommand.CanExecute(null));
        }
    }
}
