using System;
using BelnoVio.ViewModels;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    [Collection("Platform")]
    public class UpdateRowLaunchTests
    {
        private static VersionUpdateItemViewModel ReadyRow(AssociationType association, int trialDaysLeft = 0, string minBuild = "10.0.0.0") =>
            new VersionUpdateItemViewModel
            {
                IsReady = true, MinBuild = minBuild, MaxBuildNumber = "10.1.5.300",
                WorkspaceTag = new Strategy { Association = association, TrialFinalization = DateTime.Now.AddDays(trialDaysLeft) }
            };

        [Theory]
        [InlineData(5, "Trial ends in 5 days", false)]
        [InlineData(1, "Trial ends in 1 day", false)]
        [InlineData(0, "Trial ends today", false)]
        [InlineData(-1, "Trial has ended", true)]
        public void TrialRowShowsTheDaysLeftAndItsLaunchState(int daysLeft, string trialDetail, bool ended)
        {
            using (new PlatformVariable("PLATFORM_BUILD", "10.0.0.0"))
            {
                var row = ReadyRow(AssociationType.Activation, daysLeft);

                // SetProductLaunch fills both the row's own flags and its ProductLaunchViewModel,
                // and the two are expected to agree.
                row.SetProductLaunch();

                var launch = row.ProductLaunchViewModel;
                Assert.Equal(trialDetail, row.TrialDetail);
                // A negative day count means the trial has ended, so the row moves from IsTrial to
                // IsTrialSubscribe.
                Assert.Equal((!ended, ended, false), (row.IsTrial, row.IsTrialSubscribe, row.IsSubscription));
                Assert.Equal((!ended, ended, false), (launch.IsTrial, launch.IsTrialSubscribe, launch.IsSubscription));
                Assert.Same(row.WorkspaceTag, launch.Tag);
            }
        }

        [Fact]
        public void PurchasedRowLaunchesAsASubscription()
        {
            using (new PlatformVariable("PLATFORM_BUILD", "10.0.0.0"))
            {
                var row = ReadyRow(AssociationType.Subscribe);

                row.SetProductLaunch();

                var launch = row.ProductLaunchViewModel;
                Assert.Equal((false, false, true), (row.IsTrial, row.IsTrialSubscribe, row.IsSubscription));
                Assert.Equal((false, false, true), (launch.IsTrial, launch.IsTrialSubscribe, launch.IsSubscription));
                // A purchased row has no trial text at all, not an empty string.
                Assert.Null(row.TrialDetail);
            }
        }

        [Fact]
        public void RowNeedingANewerPlatformBuildAsksForItsBuildRange()
        {
            using (new PlatformVariable("PLATFORM_BUILD", "10.0.0.0"))
            {
                var row = ReadyRow(AssociationType.Subscribe, minBuild: "10.1.2.300");

                row.SetProductLaunch();

                var launch = row.ProductLaunchViewModel;
                Assert.True(launch.IsRequiresNewBuild);
                Assert.False(launch.IsSubscription);
                Assert.Equal(("VERSION 10.1", "UPDATE 2 - 5"), (launch.VersionContent, launch.UpdateContent));
            }
        }
    }
}
